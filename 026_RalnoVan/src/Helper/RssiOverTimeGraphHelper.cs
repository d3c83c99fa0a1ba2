/*
 * A MEF-exported helper that renders the RSSI-over-time graph into a WPF BitmapSource. Drawing
 * goes to LinearDrawableData, which gets the whole data source together with its size parameters.
 */
using System.ComponentModel.Composition;
using System.Windows.Media.Imaging;
using RalnoVan.Drawing;
using RalnoVan.NetworksPresenter.Windows.Drawing;

namespace RalnoVan.Helper
{
	/// <summary>
	/// This is the class that used to be called "LogParseHelper", but it doesn't really parse logs, 
	/// because log file(s) are converted to a list when they are "opened".
	/// <para>GetRenderedBitmapSourceFromRssiHistory is used to get the bitmap of the Rssi over time.</para>
	/// </summary>
    [Export]
    public class RssiOverTimeGraphHelper : IRssiOverTimeGraphHelper
    {
        #region IabiHelper implementation

        /// <summary>
        /// Gets the RSSI "over time" graph in time, amplitude dimensions. 
        /// It is constructed as a bitmap of different colors. 
        /// These colors denote executed algorithm {interferer, device} boundaries specified in the log file. 
        /// Currently, live device data does not support these two types, but they are subclassed in the log file. 
        /// </summary>
        /// <param name="dataSource">A list of list of information associated with collection, including the RSSI (y value), 
        /// time of the RSSI collection (x value), color of the line's algorithm, and whether the line is selected.</param>
        /// <returns>A bitmap representations of the RSSI over time. </returns>
        public BitmapSource GetRenderedBitmapSourceFromRssiHistory(TimelineCollectionDataSource dataSource)
        {
            SizeParameters param = dataSource.ItsSizeParameters;
            // The method returns null, with no drawing, when there are no timelines or either
            // dimension is negative. A zero width or height still reaches LinearDrawableData. A
            // null ItsSizeParameters would throw on the dimension checks.
            if (dataSource.ItsTimeLines.Count == 0 || param.ItsWidth < 0 || param.ItsHeight < 0)
                return null;
            // The fixed values -100.0f and -20.0f are passed as the second and third arguments of
            // LinearDrawableData.
            LinearDrawableData ld = new LinearDrawableData(dataSource, -100.0f, -20.0f);
            return ld.GetBitmap(param);
        }
        #endregion
    }
}
