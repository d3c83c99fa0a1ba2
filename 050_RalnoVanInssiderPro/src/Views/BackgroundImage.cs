/*
 * Holds two dates within a year, named January 31 and September 30, and four background image file
 * names.
 */
using System;
using RalnoVan.Infrastructure.Utilities;

namespace RalnoVan.InssiderPro.Views
{
	internal sealed class BackgroundImage
	{
		private readonly DateTime _january31ThisYear;
		private readonly DateTime _september30ThisYear;
        private readonly string[] _imageNamesBeforeSchoolStarted = new[] {"start_here.png","update_data.png","graph_time.png","get_help.png",};
    }
}
