/*
 * A single picture in a set that adds free status and date windows to the file identity it
 * inherits. The XML attributes control how XmlSerializer reads and writes it.
 */
using System.Xml.Serialization;

namespace DLC
{
	public class Picture : PictureFile
	{
		[XmlAttribute("free")]
		public bool IsStrictlyFree;

		public DateFrame DateFrame = new DateFrame();

		public DateFrame VisibilityDateFrame = new DateFrame();

		/// <summary>
		/// Defaults to expired, so without a free window a picture is free only through
		/// IsStrictlyFree.
		/// </summary>
		public DateFrame FreeDateFrame = DateFrame.Expired;

		[XmlIgnore]
		public bool IsFree
		{
			get
			{
				return IsStrictlyFree || FreeDateFrame.IsActive;
			}
		}

		public Picture()
		{
		}

		/// <summary>
		/// The image file index defaults to the position in the set; the three-argument constructor
		/// replaces it.
		/// </summary>
		public Picture(string alias, int index)
		{
			base.PictureSetAlias = alias;
			base.IndexInPictureSet = index;
			base.ImageFileIndex = index;
		}

		public Picture(string alias, int index, int image)
			: this(alias, index)
		{
			base.ImageFileIndex = image;
		}

		public override string ToString()
		{
			return CoverPath;
		}
	}
}
