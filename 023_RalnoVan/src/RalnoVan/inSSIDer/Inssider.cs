/*
 * Starts the application: Main constructs Inssider, whose constructor builds the main view
 * controller and calls Init and then Run, so all startup happens inside that constructor.
 */
using System;
using System.Deployment.Application;


using RalnoVan.inSSIDer.Common;
using RalnoVan.inSSIDer.Common.Extensions;
using RalnoVan.inSSIDer.Common.Network;
using RalnoVan.inSSIDer.Common.Software;
using RalnoVan.inSSIDer.Common.Views;
using RalnoVan.inSSIDer.Controller;

namespace RalnoVan.inSSIDer
{
    public class Inssider
    {
        public Inssider()
        {
            MainViewController MainController = new MainViewController();
            MainController.Init();
            MainController.Run();
        }


        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        public static void Main(String[] args)
        {
            new Inssider();
        }
    }
}
