#pragma warning disable 1591

namespace RalnoVan.Monolith.Windows {
    
    
    /// <summary>
    /// App
    /// </summary>
    public partial class App : System.Windows.Application {
        private static RalnoVan.Monolith.Windows.Skin _skin;
        private bool _isRecalculated;
        private bool _contentLoaded;
        
        public static RalnoVan.Monolith.Windows.Skin Skin {
            get => _skin;
            private set => _skin = value;
        }
        
        /// <summary>
        /// Application Entry Point.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [global::System.STAThreadAttribute()]
        public static void Main() {
            RalnoVan.Monolith.Windows.App app = new RalnoVan.Monolith.Windows.App();
            app.InitializeComponent();
            app.Run();
        }
    }
}

#pragma warning restore 1591
