/*
 * Prepares the bundled picture sets before the main scene loads. If no content is stored yet, or
 * the stored packages version does not match _packagesVersion, it copies each bundled picture and
 * description file to its local destination and registers the sets and store sections. Otherwise
 * it goes straight to StartGame. StartGame copies again any bundled set whose files are missing,
 * makes sure a default package is set, saves the content and then loads _scene.
 */
using DLC.Marshalling;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DLC
{
	public class ImagesSaver : MonoBehaviour
	{
		/// <summary>
		/// PlayerPrefs key that records that the one-time Khamsa file replacement has run.
		/// </summary>
		private const string KhamsaWorkaround = "Khamsa_is_removed";

		[SerializeField]
		private int _packagesVersion;

		[SerializeField]
		private string _scene;

		private Content _precompiledContent = new Content();

		private void Start()
		{
			ContentLoader.Init();
			MobileKit.Init();
			TextAsset textAsset = Resources.Load<TextAsset>(URLManager.StartingSetsConfigPath);
			// Fills _precompiledContent from the bundled config text. VerifyContent and StartGame
			// later use this to tell which sets ship with the app.
			_precompiledContent = ContentStoreParser.Parse(textAsset.text, _precompiledContent);
			if (Content.IsEmpty || !SettingsManager.isPackagesInActualState(_packagesVersion))
			{
				StartCoroutine(CopyFiles());
			}
			else
			{
				StartCoroutine(StartGame());
			}
		}

		private IEnumerator CopyFiles()
		{
			foreach (PictureSet pictureSet in _precompiledContent.PictureSets.Values)
			{
				yield return StartCoroutine(CopyPrepackagedPictureSet(pictureSet));
				// The first set copied becomes the default opened package when none is set yet.
				if (Content.DefaultOpenedPackage == null)
				{
					Content.DefaultOpenedPackage = pictureSet;
				}
				pictureSet.Status = PictureSetStatus.Available;
				Content.AddPictureSet(pictureSet);
			}
			Content.PrecompiledStoreSectionStorage = _precompiledContent.StoreSections.Values.ToList();
			foreach (StoreSection section in _precompiledContent.StoreSections.Values)
			{
				Content.AddSection(section);
			}
			// The version and the preprocessed flag are saved only after every set has been copied
			// and registered.
			SettingsManager.SetInt(SettingsManager.packagesVersion, _packagesVersion);
			SettingsManager.SetBoolean(SettingsManager.isPackagesPreprocessed, true);
			yield return StartCoroutine(StartGame());
		}

		private IEnumerator CopyPrepackagedPictureSet(PictureSet pictureSet)
		{
			foreach (Picture picture in pictureSet.Pictures)
			{
				yield return StartCoroutine(CopyFileContents(URLManager.GetPicturePath(picture), URLManager.GetPicturePathDestination(picture)));
				yield return StartCoroutine(CopyFileContents(URLManager.GetDeclarationPath(picture), URLManager.GetDeclarationPathDestination(picture)));
			}
			// Runs only once, for the set with the alias Khamsa. If its first picture's local
			// vector file exists, the file is deleted, the key is saved and that picture's file is
			// copied again.
			if (!PlayerPrefs.HasKey(KhamsaWorkaround) && pictureSet.Alias == "Khamsa")
			{
				Picture khamsaPicture = pictureSet.GetPictureByAliasAndIndex("Khamsa", 0);
				if (khamsaPicture != null && File.Exists(khamsaPicture.VectorPath))
				{
					File.Delete(khamsaPicture.VectorPath);
					PlayerPrefs.SetString(KhamsaWorkaround, "y");
					yield return StartCoroutine(CopyFileContents(URLManager.GetPicturePath(khamsaPicture), URLManager.GetPicturePathDestination(khamsaPicture)));
				}
			}
			yield return null;
		}

		private IEnumerator CopyFileContents(string from, string to)
		{
			// An existing destination file is never overwritten, so a rerun copies only the files
			// that are missing.
			if (File.Exists(to))
			{
				yield break;
			}
			CreateDirectory(Path.GetDirectoryName(to));
			WWW www = new WWW(from);
			yield return www;
			// A failed request writes nothing, so the file is copied again on a later start.
			if (string.IsNullOrEmpty(www.error))
			{
				File.WriteAllBytes(to, www.bytes);
				FileUtils.SetNoBackupFlag(to);
			}
			www.Dispose();
		}

		/// <summary>
		/// For each registered set, refreshes its status from disk. Sets that are not available and
		/// are also bundled get their files copied again; other sets are left as they are.
		/// </summary>
		private IEnumerator VerifyContent()
		{
			foreach (PictureSet pictureSet in Content.Regular.Values)
			{
				pictureSet.UpdateStatus();
				if (pictureSet.Status != PictureSetStatus.Available && _precompiledContent.PictureSets.ContainsKey(pictureSet.Alias))
				{
					yield return StartCoroutine(CopyPrepackagedPictureSet(pictureSet));
				}
			}
			yield return null;
		}

		private IEnumerator StartGame()
		{
			yield return StartCoroutine(VerifyContent());
			if (Content.DefaultOpenedPackage == null)
			{
				// Falls back to the first bundled set. Enumerable.First throws if the bundled
				// config has no sets.
				Content.DefaultOpenedPackage = Content.GetPictureSet(_precompiledContent.PictureSets.Keys.First());
			}
			ContentLoader.Save();
			SceneManager.LoadSceneAsync(_scene);
		}

		private void CreateDirectory(string path)
		{
			if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}
		}

		/// <summary>
		/// Deletes the file at path only if the Khamsa key is not yet set, and then sets the key.
		/// </summary>
		private void RemoveFile(string path)
		{
			if (File.Exists(path))
			{
				D.Bold("File exists");
				if (!PlayerPrefs.HasKey(KhamsaWorkaround))
				{
					File.Delete(path);
					PlayerPrefs.SetString(KhamsaWorkaround, "y");
				}
			}
		}
	}
}
