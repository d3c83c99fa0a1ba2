namespace RalnoVan.Resources.Properties {
    
    /// <summary>
    ///   Keys the About form, its controller, DensityView, the density controllers and the marker table read that the generated class lacks: each returns an
    ///   opaque key of its own (its name).
    /// </summary>
    public partial class Resources {
        
        public static string AboutManageOrganizationLink => nameof(AboutManageOrganizationLink);
        
        public static string ConfirmActivateDateFormat => nameof(ConfirmActivateDateFormat);
        
        public static string License_Type_Organization => nameof(License_Type_Organization);
        
        public static string ProductAndVersionOnAboutForm => nameof(ProductAndVersionOnAboutForm);
        
        public static string RalnoVanUrlForAboutDialog => nameof(RalnoVanUrlForAboutDialog);
        
        public static string Trial => nameof(Trial);
        
        public static string CharacterizationTool => nameof(CharacterizationTool);
        
        public static string FlashingHardware => nameof(FlashingHardware);
        
        public static string InterfererOverlayString => nameof(InterfererOverlayString);
        
        public static string OverlayString => nameof(OverlayString);
        
        public static string ShowSpinToolTip => nameof(ShowSpinToolTip);
        
        public static string ToggleWithSpacebar => nameof(ToggleWithSpacebar);
        
        public static string Watermark => nameof(Watermark);
        
        public static string WebsiteOnly => nameof(WebsiteOnly);
        
        public static string MarkersTableFrequencyColumnHeader => nameof(MarkersTableFrequencyColumnHeader);
        
        public static string SensorFeatureName => nameof(SensorFeatureName);
        
        public static string avgFeature => nameof(avgFeature);
        
        public static string maxFeature => nameof(maxFeature);
        
        public static string utilizationFeature => nameof(utilizationFeature);
    }
}
