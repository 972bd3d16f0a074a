namespace DLC {
    public enum PictureSetStatus {
        NotDownloaded,
        Downloading,
        NotUnpacked,
        Unpacking,
        Available,
        Obsolete
    }
}
