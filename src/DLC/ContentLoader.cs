/*
 * Keeps the downloadable content catalog in sync. Content.Instance is saved as indented XML under
 * Location.Local and refreshed from a remote JSON list. The refreshed catalog then queues
 * downloads of banners, covers and picture-set archives through the shared MonoDownloader. Each
 * picture set moves from Downloading to NotUnpacked to Available, and most of these steps are
 * saved, so the next successful fetch resumes what an earlier run left unfinished. All state is
 * static, and Init must run before a fetch completes because the fetch callback uses the store
 * event handler that Init creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DLC {
    /// <summary>
    /// Custom Content loader that uses pre-defined download path or locally stored DLC database
    /// </summary>
    public class ContentLoader {
        public delegate void CallbackContentListFetched(bool isCompleted);

        /// <summary>
        /// Ready callback of the latest three-argument RequestArchive call; _downloadingPackage
        /// holds the set it belongs to, and OnPackageUnpacked compares aliases against that set.
        /// </summary>
        private static System.Action _onPackageReady;
        private static PictureSet _downloadingPackage;
        private static Purchases.StoreEventHandler _storeEventHandler;
        private static ContentLoader _instance;
        private static bool _initialized;
        /// <summary>
        /// Starts one day and one hour in the past, so IsExpired is true from process start until a
        /// fetch succeeds; this value lives only in memory and is not part of the saved Content.
        /// </summary>
        private static DateTime _lastUpdated = DateTime.Now.AddDays(-1).AddHours(-1);

        public static Action<string> OnCoverReady;
        public static bool IsFetching { get; private set; }
        /// <summary>
        /// The first access creates the instance and calls Load, so the XML file is read again even
        /// if Init already loaded it.
        /// </summary>
        public static ContentLoader Instance {
            get {
                if (_instance != null) return _instance;
                _instance = new ContentLoader();
                Load();
                return _instance;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public static bool IsExpired {
            // True once more than an hour has passed since the last successful fetch, or once the
            // calendar date is at least two days later. Example: after a fetch at 10:00, it turns
            // true after 11:00 the same day.
            get {
                return _lastUpdated.AddHours(1) < DateTime.Now || _lastUpdated.Date.AddDays(1) < DateTime.Now.Date;
            }
        }

        public static event CallbackContentListFetched OnFetchCompleted;

        /// <summary>
        /// Initializes Downloader, must be called first!
        /// </summary>
        public static void Init() {
            if (_initialized) return;
            _initialized = true;
            _storeEventHandler = new Purchases.StoreEventHandler();
            Soomla.Store.SoomlaStore.Initialize(new Purchases.GameStoreAssets());
            Load();
            Purchases.StoreUpdateService.UpdateStore();
            _storeEventHandler.onContentLoaded();
        }

        private static string GetStoragePath() {
            return FileUtils.CombinePath(Location.Local, @"Content_v2.xml");
        }

        /// <summary>
        /// Saves changes made to the Content
        /// </summary>
        public static void Save() {
            var path = GetStoragePath();
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof (Content));
            // FileMode.Create truncates an existing file, so each save replaces the whole stored
            // catalog with the current Content.Instance.
            System.IO.Stream stream = new System.IO.FileStream(path, System.IO.FileMode.Create);
            var writer = new System.Xml.XmlTextWriter(stream, System.Text.Encoding.UTF8);
            writer.Formatting = System.Xml.Formatting.Indented;
            serializer.Serialize(writer, Content.Instance);
            stream.Close();
        }

        /// <summary>
        /// Loads information from local storage
        /// </summary>
        public static void Load() {
            var path = GetStoragePath();
            var stub = Content.Deserialize(path);
            
            //if stub = yes => first start => initial Save required
            if (stub)
                Save();
            
        }

        /// <summary>
        /// Downloads info file
        /// </summary>
        public static void Fetch() {
            // A call while a list download is pending is ignored; OnJSONDownloaded clears the flag
            // whatever the outcome.
            if (IsFetching)
                return;
            Instance.fetchUpdates();
            IsFetching = true;
        }

        private void fetchUpdates() {
            if (System.IO.File.Exists(URLManager.LocalContentListURL)) System.IO.File.Delete(URLManager.LocalContentListURL);
            Analytics.MonoSingleton<Downloader.MonoDownloader>.Instance.StartDownload(URLManager.ExternalContentListURL, URLManager.LocalContentListURL, OnJSONDownloaded);
        }

        private void OnJSONDownloaded(DownloaderTask task) {
            // Cleared before the success check so a failed download can be retried; on failure
            // nothing is saved, _lastUpdated keeps its value and OnFetchCompleted is not raised.
            IsFetching = false;
            if (!task.IsSuccesfull) return;

            string jsonString = task.Request.text;

            if (Content.Instance == null)
                Content.Instance = new Content();
            // Parse updates the model passed in and returns that same object; if the text lacks
            // the completion marker, the model comes back unchanged and the steps below still run.
            Content.Instance = Marshalling.ContentStoreParser.Parse(jsonString, Content.Instance);
            RequestAllBanners(Content.Instance.StoreBanners.Values.ToList());
            RequestAllPictureSetsCovers();
            RequestPromotedSetsCovers();
            RequestPromotedSetsMainCovers();
            Purchases.StoreUpdateService.UpdateStore();
            Purchases.StoreUpdateService.RefreshMarketItems();
            _storeEventHandler.onContentLoaded();
            // Resumes interrupted work: a set still marked Downloading is requested again, and one
            // left NotUnpacked or Unpacking is unpacked, which itself falls back to a download
            // when the archive file is missing.
            foreach (var set in Content.Regular.Values) {
                if (set.Status == PictureSetStatus.Downloading) RequestArchive(set); else
                if (set.Status == PictureSetStatus.NotUnpacked ||
                    set.Status == PictureSetStatus.Unpacking) UnpackArchive(set);
            }
            if (MusicPlayer.Instance != null && MusicPlayer.Instance.NeedUpdateMusic)
                MusicPlayer.Instance.LoadMusic();
            D.Stub("BackgroundManager.DownloadBackgroundsPack()");

            // Stamped once the requests are queued, not when they finish; those downloads complete
            // later through their own callbacks.
            _lastUpdated = DateTime.Now;
            Save();
            if (OnFetchCompleted != null) 
                OnFetchCompleted(task.IsSuccesfull);
        }

        private static void RequestAllBanners(List<StoreBanner> bannersList) {
            foreach (var banner in bannersList) {
                // Banner paths come from the downloaded list and are joined to the local folder,
                // so they are checked first; a banner already on disk is not downloaded again.
                if (!IsRelativeInsideBase(banner.ImageURL)) {
                    Debug.LogWarning("Skipping banner with invalid image path: " + banner.ImageURL);
                    continue;
                }
                var filepath = FileUtils.CombinePath(Location.Local, banner.ImageURL);
                if (!System.IO.File.Exists(filepath)) {
                    Analytics.MonoSingleton<Downloader.MonoDownloader>.Instance.StartDownload(banner.FullImageURL, filepath);
                }
            }
        }


        /// <summary>
        /// Accepts only non-empty relative paths with no '..' segment, splitting on both slash
        /// kinds. Example: 'banners/a.png' passes, while '../a.png', 'a\..\b.png' and rooted
        /// '/a.png' return false.
        /// </summary>
        private static bool IsRelativeInsideBase(string relativePath) {
            if (string.IsNullOrEmpty(relativePath) || System.IO.Path.IsPathRooted(relativePath))
                return false;
            var segments = relativePath.Split('/', '\\');
            return !segments.Any(s => s == "..");
        }

        private static void RequestPromotedSetsCovers() {
            foreach (var set in Content.Regular.Values) {
                if (set.IsCoverAvailable || !set.IsPromoted)
                    continue;
                // Reads Pictures from index 0 to Size - 1, so Pictures must hold at least Size
                // entries.
                for (int j = 0; j < set.Size; j++ ) {
                    LoadCover(set.Pictures[j].ExternalCoverPath, set.Pictures[j].CoverPath);
                }
            }
        }

        private static void RequestPromotedSetsMainCovers() {
            foreach (var set in Content.Regular.Values) {
                if (set.IsCoverAvailable || !set.IsPromoted)
                    continue;

                LoadCover(set.ExternalCoverPath, set.CoverPath);

            }
        }

        private static void RequestAllPictureSetsCovers() {            
            foreach (var set in Content.Regular.Values) {
                if (!set.IsCoverAvailable) RequestMainCover(set);
            }
                
        }

        public static void RequestMainCover(PictureSet set) {
            LoadCover(set.ExternalCoverPath, set.CoverPath);
        }
        public static void RequestMainCover(StoreBanner banner) {
            LoadCover(banner.FullImageURL, banner.CoverPath);
        }

        public static void RequestAllCovers(PictureSet set) {
            for (var i = set.Size - 1; i >= 0; i--)
                LoadCover(set.Pictures[i].ExternalCoverPath, set.Pictures[i].CoverPath);
        }
       

        /// <summary>
        /// A cover already on disk is reported synchronously, before this returns; otherwise the
        /// download callback reports the task's destination, which is this same coverPath.
        /// </summary>
        private static void LoadCover(string externalCoverPath, string coverPath) {
            if (!System.IO.File.Exists(coverPath)) {
                Analytics.MonoSingleton<Downloader.MonoDownloader>.Instance.StartDownload(externalCoverPath, coverPath, OnCoverDownloaded);
            } else onCoverReady(coverPath);
        }

        private static void OnCoverDownloaded(DownloaderTask task) {
            onCoverReady(task.To);
        }

        private static void onCoverReady(string coverPath) {
            if (OnCoverReady != null) OnCoverReady(coverPath);
        }

        private static void RequestArchive(PictureSet pictureSet) {
            // The alias parameter is how OnArchiveDownloaded finds the set again; when
            // StartDownload returns null no parameter is set, but the status still becomes
            // Downloading.
            var task = Analytics.MonoSingleton<Downloader.MonoDownloader>.Instance.StartDownload(pictureSet.ExternalArchivePath, pictureSet.ArchivePath, OnArchiveDownloaded);
            if (task != null) task.SetParameter("alias", pictureSet.Alias);
            pictureSet.Status = PictureSetStatus.Downloading;
        }

        public static void RequestArchive(string alias) {
            var pictureSet = Content.GetPictureSet(alias);
            if(pictureSet != null) RequestArchive(pictureSet);
        }


        public static DownloaderTask RequestArchive(string alias, Action<float> OnProgressChanges, Action OnPackageReady)
        {
            // Only the latest call's callback is kept; an earlier download still running unpacks
            // its own set, found by the task's alias.
            _onPackageReady = OnPackageReady;
            _downloadingPackage = Content.GetPictureSet(alias);
            if (_downloadingPackage != null)
            {
                // The task is built here so progress and finish handlers are attached before it
                // starts; taskFinished fires on failure as well as success, so OnPackageDownloaded
                // sees both outcomes.
                DownloaderTask downloadingPackageTask = new DownloaderTask(_downloadingPackage.ExternalArchivePath, _downloadingPackage.ArchivePath);

                downloadingPackageTask.OnTaskProgressChanged += OnProgressChanges;
                downloadingPackageTask.taskFinished += OnPackageDownloaded;
                downloadingPackageTask.SetParameter("alias", _downloadingPackage.Alias);

                _downloadingPackage.Status = PictureSetStatus.Downloading;
                Analytics.MonoSingleton<Downloader.MonoDownloader>.Instance.StartDownload(downloadingPackageTask);
                return downloadingPackageTask;
            }
            Debug.LogError("downloadingPackage is null!!!!!!");
            return null;
        }

        private static void OnPackageDownloaded(DownloaderTask downloadedTask)
        {
            // The alias parameter set in RequestArchive maps the task back to its set. Saving
            // NotUnpacked before unzipping means an unpack that is cut short is retried by the
            // next fetch.
            var downloadedPackage = Content.GetPictureSet(downloadedTask.Parameters["alias"].ToString());
            downloadedPackage.Status = PictureSetStatus.NotUnpacked;
            Save();

            // The task writes the archive only on success, so a missing file means the download
            // failed; the retry uses the one-argument RequestArchive, which then finishes through
            // OnArchiveDownloaded and UnZipCompleted.
            if (System.IO.File.Exists(downloadedPackage.ArchivePath))
                UnZip.unZipFile(downloadedPackage.ArchivePath, URLManager.ArchivesRoot, downloadedPackage.Alias, OnPackageUnpacked);
            else {
                downloadedPackage.Status = PictureSetStatus.Downloading;
                RequestArchive(downloadedPackage.Alias);
            }
            
        }

        private static void OnPackageUnpacked(bool isCompleted, string unpackedAlias)
        {
            // A failed unpack leaves the set NotUnpacked, as saved; the Available state is not saved.
            // The ready callback is the latest request's, so it runs for that request's set alone.
            if (!isCompleted) return;
            Content.GetPictureSet(unpackedAlias).Status = PictureSetStatus.Available;
            
            if (_onPackageReady != null && unpackedAlias == _downloadingPackage.Alias) _onPackageReady();
        }

        private static void OnArchiveDownloaded(DownloaderTask task) {
            // Handles downloads started by the one-argument RequestArchive; a set no longer in the
            // catalog is ignored.
            var alias = task.Parameters["alias"].ToString();
            var pictureSet = Content.GetPictureSet(alias);
            if (pictureSet != null) {
                pictureSet.Status = PictureSetStatus.NotUnpacked;
                Save();
                UnpackArchive(pictureSet);
            }
        }

        private static void UnpackArchive(PictureSet pictureSet) {
            // With no archive on disk the set is downloaded again, and OnArchiveDownloaded calls
            // back into this method once the archive arrives.
            if (System.IO.File.Exists(pictureSet.ArchivePath))
                UnZip.unZipFile(pictureSet.ArchivePath, URLManager.ArchivesRoot, pictureSet.Alias, UnZipCompleted);
            else {
                pictureSet.Status = PictureSetStatus.Downloading;
                RequestArchive(pictureSet.Alias);
            }
        }

        private static void UnZipCompleted(bool isCompleted, string alias) {
            var set = Content.GetPictureSet(alias);
            // Unlike OnPackageUnpacked, this saves the Available state; a failed unpack leaves the
            // status as it was, so the next fetch tries again.
            if (set != null && isCompleted) {
                set.Status = PictureSetStatus.Available;
                Save();
            }
        }

        /// <summary>
        /// Returns the shared downloader's Progress, not that of any single task.
        /// </summary>
        public float GetProgress() {
            var downloader = Analytics.MonoSingleton<Downloader.MonoDownloader>.Instance;
            return downloader.Progress;
        }
    }
}
