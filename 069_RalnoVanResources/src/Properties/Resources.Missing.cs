namespace RalnoVan.Resources.Properties {
    
    /// <summary>
    ///   Keys the About form and its controller read that the generated class lacks: each returns an
    ///   opaque key of its own (its name).
    /// </summary>
    public partial class Resources {
        
        public static string AboutManageOrganizationLink => nameof(AboutManageOrganizationLink);
        
        public static string ConfirmActivateDateFormat => nameof(ConfirmActivateDateFormat);
        
        public static string License_Type_Organization => nameof(License_Type_Organization);
        
        public static string ProductAndVersionOnAboutForm => nameof(ProductAndVersionOnAboutForm);
        
        public static string RalnoVanUrlForAboutDialog => nameof(RalnoVanUrlForAboutDialog);
        
        public static string Trial => nameof(Trial);
    }
}
