/*
 * Identifies one image by its set alias, its position in the set and its image file index. It
 * builds the file names and the local and remote paths from these values.
 */
using System.Xml.Serialization;

namespace DLC
{
	public class PictureFile
	{
		[XmlElement("Package")]
		public string PictureSetAlias = string.Empty;

		[XmlElement("Index")]
		public int IndexInPictureSet;

		[XmlElement("Image")]
		public int ImageFileIndex;

		[XmlIgnore]
		public string Filename
		{
			get
			{
				// File numbers are 1-based. For example, alias "Sea" with ImageFileIndex 0 gives
				// "Sea_1.jpg".
				return PictureSetAlias + "_" + (ImageFileIndex + 1) + ".jpg";
			}
		}

		[XmlIgnore]
		public string Large
		{
			get
			{
				// Gives the same name as Filename.
				return PictureSetAlias + "_" + (ImageFileIndex + 1) + ".jpg";
			}
		}

		[XmlIgnore]
		public string VectorFile
		{
			get
			{
				return PictureSetAlias + "_" + (ImageFileIndex + 1) + ".description";
			}
		}

		[XmlIgnore]
		public string File
		{
			get
			{
				return PictureSetAlias + "_" + (ImageFileIndex + 1);
			}
		}

		[XmlIgnore]
		public string ExternalCoverPath
		{
			get
			{
				return FileUtils.CombinePath("http://coloring.content.example/v2/", PictureSetAlias, "Covers", Filename);
			}
		}

		[XmlIgnore]
		public string CoverPath
		{
			get
			{
				// Covers are kept under the alias's Covers folder, while VectorPath is kept
				// directly under the alias folder.
				return FileUtils.CombinePath(URLManager.PicturesRoot, PictureSetAlias, "Covers", Filename);
			}
		}

		[XmlIgnore]
		public string VectorPath
		{
			get
			{
				return FileUtils.CombinePath(URLManager.PicturesRoot, PictureSetAlias, VectorFile);
			}
		}

		public PictureFile()
		{
		}

		public PictureFile(string alias, int index, int image)
		{
			PictureSetAlias = alias;
			IndexInPictureSet = index;
			ImageFileIndex = image;
		}
	}
}
