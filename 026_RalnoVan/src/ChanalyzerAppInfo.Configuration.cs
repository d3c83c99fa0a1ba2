namespace RalnoVan
{
    public partial class ChanalyzerAppInfo
    {
        /// <summary>
        /// The configuration named on the command line (--Configuration); null when none was named.
        /// </summary>
        public string ItsConfiguration { get; private set; }

        public void SetConfiguration(string configuration)
        {
            ItsConfiguration = configuration;
        }
    }
}
