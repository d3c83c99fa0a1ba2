namespace RalnoVan.Inssider.Enums
{
    public enum TimeframeOption
    {
        /// <summary>
        /// Do not change these default values. They are values in seconds.
        /// </summary>
        ThirtySec = 30, 
        OneMin = 60,    
        TwoMin = 120,
        FiveMin = 300,
        TenMin = 600
    }
}
