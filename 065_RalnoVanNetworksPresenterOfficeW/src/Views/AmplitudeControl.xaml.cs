/*
 * User control showing an amplitude between a floor and a ceiling. It declares static dependency
 * property fields for those three values and keeps a storyboard, a white brush, a width and a
 * DoubleCollection.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using RalnoVan.WiSpy.Services;

namespace RalnoVan.NetworksPresenter.Office.Windows.Views
{
    public partial class AmplitudeControl : UserControl
    {
        private static readonly DependencyProperty ceilingProperty;
        private static readonly DependencyProperty floorProperty;
        private static readonly DependencyProperty amplitudeProperty;
        private Storyboard itsStoryboard;
        private readonly Brush itsWhite;
        private readonly double itsWidth;
        private readonly DoubleCollection itsZebra;

        public int Ceiling { get; set; }
        public int Floor { get; set; }
        public int Amplitude { get; set; }
    }
}
