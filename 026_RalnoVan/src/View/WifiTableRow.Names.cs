namespace RalnoVan.View
{
    /// <summary>
    /// The names 082's WifiTableView reads the row by: the RSSI it exports and the graph column's
    /// bound property. Each is the row's own value under that name.
    /// </summary>
    public partial class WifiTableRow
    {
        public int Rssi => ItsSignal;

        public bool ItsIsGraphed
        {
            get { return ItsGraphFlag; }
            set { ItsGraphFlag = value; }
        }
    }
}
