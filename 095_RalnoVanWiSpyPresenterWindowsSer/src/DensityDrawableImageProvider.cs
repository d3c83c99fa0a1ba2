/*
 * Turns the density grid held by a sweep-device processor into a bitmap at a requested size: the
 * grid is read as floats, passed through Uv.GeneratePaddedData, then rendered by
 * Image.GenerateBitmapSource.
 */
using RalnoVan.Inssider.Services.SweepDevice;
using RalnoVan.NetworksPresenter.Windows.Drawing;
using RalnoVan.NetworksPresenter.Windows.Services;
using System.Windows.Media.Imaging;

namespace RalnoVan.WiSpyPresenter.Windows.Services
{
    public class DensityDrawableImageProvider : IDrawableImageProvider
    {
        private readonly SweepDeviceDensityDataProcessor _densityDataProcessor;

        /// <summary>
        /// A null processor is accepted here, and every later GetBitmapSource call then returns
        /// null.
        /// </summary>
        public DensityDrawableImageProvider(SweepDeviceDensityDataProcessor densityDataProcessor)
        {
            _densityDataProcessor = densityDataProcessor;
        }

        public BitmapSource GetBitmapSource(SizeParameters sp)
        {
            if (_densityDataProcessor != null)
            {
                float[,] density_data = DataStore.GetFloat32DensityData(_densityDataProcessor);

                // When no density data is available the method also returns null, so callers must
                // handle a missing image.
                if (density_data != null)
                {
                    float[,] data_uv = Uv.GeneratePaddedData(density_data);

                    return Image.GenerateBitmapSource(data_uv, sp);
                }
            }
            return null;
        }
    }
}
