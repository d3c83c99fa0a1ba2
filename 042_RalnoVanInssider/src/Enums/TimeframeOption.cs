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
        TenMin = 600,
        // Names other callers use, in the same seconds.
        None = 0, ThirtySeconds = ThirtySec, ThirtySecs = ThirtySec, OneMinute = OneMin, TwoMinutes = TwoMin, TwoMins = TwoMin,
        FiveMinutes = FiveMin, FiveMins = FiveMin, TenMinutes = TenMin, FifteenMinutes = 900, OneHour = 3600
    }
}
