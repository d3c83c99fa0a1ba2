namespace RalnoVan.Model.Table
{
    /// <summary>
    /// The table of a recording's sweep devices, one row per device with its hardware version
    /// (the enum name as text) and, from database version 15, its device type.
    /// </summary>
    public static class SweepDeviceTable
    {
        public const string TABLE_NAME = "SweepDevice";
        public const string COLUMN_ROW_ID = "RowId";
        public const string COLUMN_HARDWARE_VERSION = "HardwareVersion";
        public const string COLUMN_DEVICE_TYPE = "DeviceType";

        public const string SELECT_DEVICES_COMMAND = "SELECT " + COLUMN_ROW_ID + ", " + COLUMN_HARDWARE_VERSION + " FROM " + TABLE_NAME;
        public const string ADD_DEVICE_TYPE_COLUMN_COMMAND = "ALTER TABLE " + TABLE_NAME + " ADD COLUMN " + COLUMN_DEVICE_TYPE + " INTEGER NOT NULL DEFAULT 0";

        /// <summary>
        /// Formatted with the device type ({0}) and the row id ({1}), both integers.
        /// </summary>
        public const string UPDATE_DEVICE_TYPE_COMMAND = "UPDATE " + TABLE_NAME + " SET " + COLUMN_DEVICE_TYPE + " = {0} WHERE " + COLUMN_ROW_ID + " = {1}";

        /// <summary>
        /// One row per column of the table; its column name is in TABLE_INFO_COLUMN_NAME.
        /// </summary>
        public const string TABLE_INFO_COMMAND = "PRAGMA table_info(" + TABLE_NAME + ")";
        public const string TABLE_INFO_COLUMN_NAME = "name";
    }
}
