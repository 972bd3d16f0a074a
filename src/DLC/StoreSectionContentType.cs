namespace DLC {
    /// <summary>
    /// A catalogue section's content_type, parsed by name.
    /// </summary>
    public enum StoreSectionContentType {
        BANNER,
        PICTURE_SETS,
        PACKAGES,
        SET,
        TRADING_ITEM
    }
}
