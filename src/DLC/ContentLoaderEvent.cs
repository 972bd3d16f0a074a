namespace DLC {
    public class ContentLoaderEvent {
        public string Alias;
        public PictureSetStatus Status;
    }
}
