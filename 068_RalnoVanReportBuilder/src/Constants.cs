namespace RalnoVan.ReportBuilder
{
    /// <summary>
    /// Element names and type tags of the table and image blocks in a saved report; each value is the constant's own
    /// name.
    /// </summary>
    public static class Constants
    {
        public const string BaseNameEl = "BaseNameEl";
        public const string BlockTypeEl = "BlockTypeEl";
        public const string DataHashEl = "DataHashEl";
        public const string ImageBlockEl = "ImageBlockEl";
        public const string ImageBlockName = "ImageBlockName";
        public const string ImageBlockType = "ImageBlockType";
        public const string ImageDirectoryEl = "ImageDirectoryEl";
        public const string ImageNameEl = "ImageNameEl";
        public const string TableBaseNameEl = "TableBaseNameEl";
        public const string TableBlockEl = "TableBlockEl";
        public const string TableBlockType = "TableBlockType";
        public const string TableContentsEl = "TableContentsEl";
        public const string TableDataHashEl = "TableDataHashEl";
        public const string TableImageDirEl = "TableImageDirEl";
        public const string TableNameEl = "TableNameEl";
    }
}
