using System.Drawing;

namespace RalnoVan.Resources.Properties {
    
    /// <summary>
    ///   Images the 038 filter views read that the generated class lacks: blank placeholders.
    /// </summary>
    public partial class Resources {
        
        public static Bitmap Close => new Bitmap(16, 16);
    }
}
