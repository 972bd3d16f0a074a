/*
 * String constants naming the three kinds of download task.
 */
using UnityEngine;

namespace DLC.Downloader {
    public sealed class DownloaderTaskType {
        public static string JSON = "JSON";
        public static string Cover = "COVER";
        public static string SetArchive = "ARCHIVE";
    }

}
