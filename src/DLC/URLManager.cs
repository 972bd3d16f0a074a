/*
 * Builds server URLs and local file paths for downloadable content with FileUtils.CombinePath.
 * Server paths start from Location.Server. Local paths start from Location.Local, which is the
 * persistent data path cached on first read. Each Picture helper pairs a source path under
 * streaming assets with a destination under persistent data that uses the same relative layout.
 */
using UnityEngine;

namespace DLC
{
    public class URLManager {
        private const string JsonName = "torrotro_coloring_book.droid.v2.json";
        private const string ServerURL = Location.Server;
        public const string StartingSetsConfigPath = "PictureSets/prepacked.sets";

        public static string GenericPicturesRoot {

            get {
                return FileUtils.CombinePath("Textures", "Packages");
            }

        }
        /// <summary>
        /// Returns the same Textures/Packages path as GenericPicturesRoot, so pictures and archives
        /// share one folder.
        /// </summary>
        public static string GenericArchivesRoot {
            get {
                return FileUtils.CombinePath("Textures", "Packages");
            }
        }
        public static string PicturesRoot {

            get {
                return FileUtils.CombinePath(DLC.Location.Local, GenericPicturesRoot);
            }

        }


        public static string ArchivesRoot{
            get {
                return FileUtils.CombinePath(DLC.Location.Local, GenericArchivesRoot);
            }

        }

        public static string ExternalContentListURL {
            get {
                return FileUtils.CombinePath(ServerURL, JsonName);
            }

        }

        /// <summary>
        /// Local copy of the content list. It sits under Textures, while the server copy sits at
        /// the server root.
        /// </summary>
        public static string LocalContentListURL {
            get {
                return FileUtils.CombinePath(Location.Local, "Textures", JsonName);
            }

        }

        public static string ServerPath(string path) {
            return FileUtils.CombinePath(ServerURL, path);
        }

        /// <summary>
        /// The source is the Covers folder inside the picture's set alias folder under streaming
        /// assets. GetPicturePathDestination gives the matching path under persistent data.
        /// </summary>
        public static string GetPicturePath(Picture picture) {
            return FileUtils.CombinePath(Application.streamingAssetsPath, "Textures", "Packages", picture.PictureSetAlias, "Covers", picture.Filename);
        }

        public static string GetPicturePathDestination(Picture picture) {
            return FileUtils.CombinePath(Application.persistentDataPath, "Textures", "Packages", picture.PictureSetAlias, "Covers", picture.Filename);
        }

        public static string GetDeclarationPath(Picture picture) {
            return FileUtils.CombinePath(Application.streamingAssetsPath, "Textures", "Packages", picture.PictureSetAlias, picture.VectorFile);
        }

        public static string GetDeclarationPathDestination(Picture picture) {
            return FileUtils.CombinePath(Application.persistentDataPath, "Textures", "Packages", picture.PictureSetAlias, picture.VectorFile);
        }

        /// <summary>
        /// Both segments are appended under the server root, in the order given.
        /// </summary>
        public static string GetPathSound(string urlLocation, string name) {
            return FileUtils.CombinePath(ServerURL, urlLocation, name);
        }
    }

    public static class Location {
        public const string Server = "http://coloring.example/v2/";
        private static string _localPrefix;

        /// <summary>
        /// The Textures folder under streaming assets, which holds the content that ships with the
        /// app.
        /// </summary>
        public static string Prepackaged {
            get {
                return FileUtils.CombinePath(UnityEngine.Application.streamingAssetsPath, "Textures");
            }
        }
        public static string Local {
            get {
                // Cached on first read, so later reads return the same string without querying
                // Application again.
                if (_localPrefix == null) {
                    _localPrefix = Application.persistentDataPath;
                }
                return _localPrefix;
            }
        }
    }
}
