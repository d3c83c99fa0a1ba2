namespace RalnoVan.ReportBuilder.Implementation
{
    /// <summary>
    /// Names of a saved report's XML nodes, its temp folder and file prefixes. Each value is the constant's own name,
    /// which is a valid XML name and file name.
    /// </summary>
    public static class SessionTags
    {
        public const string SESSION_COMPANY_IMAGE_FILE_NODE = "SESSION_COMPANY_IMAGE_FILE_NODE";
        public const string SESSION_DATE_INFO_NODE = "SESSION_DATE_INFO_NODE";
        public const string SESSION_REPORT_BLOCK_BASE_NAME_NODE = "SESSION_REPORT_BLOCK_BASE_NAME_NODE";
        public const string SESSION_REPORT_BLOCK_HEADER_NODE = "SESSION_REPORT_BLOCK_HEADER_NODE";
        public const string SESSION_REPORT_BLOCK_HEIGHT_NODE = "SESSION_REPORT_BLOCK_HEIGHT_NODE";
        public const string SESSION_REPORT_BLOCK_INFO_NODE = "SESSION_REPORT_BLOCK_INFO_NODE";
        public const string SESSION_REPORT_BLOCK_NAME_NODE = "SESSION_REPORT_BLOCK_NAME_NODE";
        public const string SESSION_REPORT_BLOCK_RAW_IMAGE = "SESSION_REPORT_BLOCK_RAW_IMAGE";
        public const string SESSION_REPORT_BLOCK_THUMBNAIL_IMAGE_NODE = "SESSION_REPORT_BLOCK_THUMBNAIL_IMAGE_NODE";
        public const string SESSION_REPORT_BLOCK_TYPE_NODE = "SESSION_REPORT_BLOCK_TYPE_NODE";
        public const string SESSION_REPORT_BLOCK_WIDTH_NODE = "SESSION_REPORT_BLOCK_WIDTH_NODE";
        public const string SESSION_REPORT_GRAPH = "SESSION_REPORT_GRAPH";
        public const string SESSION_REPORT_NAME_NODE = "SESSION_REPORT_NAME_NODE";
        public const string SESSION_REPORT_TITLE_PAGE = "SESSION_REPORT_TITLE_PAGE";
        public const string SESSION_SITE_INFO_NODE = "SESSION_SITE_INFO_NODE";
        public const string SESSION_TEMP_FOLDER = "SESSION_TEMP_FOLDER";
        public const string SESSION_THUMBNAIL_PREFIX = "SESSION_THUMBNAIL_PREFIX";
        public const string SESSION_TP_PREPARED_BY_NODE_NODE = "SESSION_TP_PREPARED_BY_NODE_NODE";
        public const string SESSION_TP_PREPARED_FOR_NODE_NODE = "SESSION_TP_PREPARED_FOR_NODE_NODE";
    }
}
