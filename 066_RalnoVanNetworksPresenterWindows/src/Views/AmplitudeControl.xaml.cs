/*
 * Positions a horizontal amplitude line inside a grid between a floor and a ceiling value, and
 * flashes the line each time the amplitude changes. A change to Amplitude reaches
 * OnAmplitudeChanged through the dependency-property callback. It checks the values, splits the
 * grid rows in proportion, and starts a shared storyboard. When that storyboard completes, the
 * line gets back the stroke it had right after InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
    public partial class AmplitudeControl : UserControl
    {
        #region Properties
        /// <summary>
        /// Ceiling and Floor have no change callback, so setting only them leaves the line where it
        /// is until Amplitude changes.
        /// </summary>
        private static readonly DependencyProperty CeilingProperty =
            DependencyProperty.Register("Ceiling", typeof(int), typeof(AmplitudeControl),
                new PropertyMetadata(null));

        public int Ceiling
        {
            get => (int)GetValue(CeilingProperty);
            set => SetValue(CeilingProperty, value);
        }

        private static readonly DependencyProperty FloorProperty =
            DependencyProperty.Register("Floor", typeof(int), typeof(AmplitudeControl),
                new PropertyMetadata(null));

        public int Floor
        {
            get => (int)GetValue(FloorProperty);
            set => SetValue(FloorProperty, value);
        }

        /// <summary>
        /// WPF runs this callback only when the stored value actually changes, so setting the same
        /// amplitude twice does not replay the flash.
        /// </summary>
        private static readonly DependencyProperty AmplitudeProperty =
            DependencyProperty.Register("Amplitude", typeof(int), typeof(AmplitudeControl),
                    new PropertyMetadata(OnAmplitudePropertyChanged));

        public int Amplitude
        {
            get => (int)GetValue(AmplitudeProperty);
            set => SetValue(AmplitudeProperty, value);
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Built on the first valid change and reused afterwards, so the Completed handler is
        /// attached only once.
        /// </summary>
        private Storyboard _animation;
        private readonly Brush _amplitudeLineColor;
        private readonly double _amplitudeLineThickness;
        private readonly DoubleCollection _amplitudeLineDashes;

        #endregion

        #region Constructor

        public AmplitudeControl()
        {
            InitializeComponent();

            // Captured before any animation alters the line, so the Completed handler can restore
            // the XAML-defined look.
            _amplitudeLineColor = AmplitudeLine.Stroke;
            _amplitudeLineThickness = AmplitudeLine.StrokeThickness;
            _amplitudeLineDashes = AmplitudeLine.StrokeDashArray;
        }

        #endregion

        #region Methods

        private static void OnAmplitudePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var control = (AmplitudeControl)obj;
            control.OnAmplitudeChanged();
        }

        private void OnAmplitudeChanged()
        {
            // The bounds must differ and the amplitude must lie within them inclusively, e.g.
            // Floor 0, Ceiling 100, Amplitude 25 passes, while Amplitude 120 or Floor equal to
            // Ceiling fails.
            bool wouldBeValid = Ceiling - Floor != 0 && Ceiling - Amplitude >= 0 && Amplitude - Floor >= 0;

            if (!wouldBeValid)
            {
                // An invalid combination keeps the previous row split and skips the flash.
                return;
            }

            // For Floor 0, Ceiling 100, Amplitude 25, the rows get 75 and 25 star shares,
            // splitting the height 3:1.
            CeilingToAmplitudeRow.Height = new GridLength(Ceiling - Amplitude, GridUnitType.Star);
            FloorToAmplitudeRow.Height = new GridLength(Amplitude - Floor, GridUnitType.Star);

            CreateAnimation();
        }

        private void CreateAnimation()
        {
            if (_animation is null)
            {
                _animation = CreateFadingAnimation();
            }

            // The line is dashed and thickened only while the flash runs; the storyboard's
            // Completed handler puts the original values back.
            AmplitudeLine.StrokeDashArray = new DoubleCollection { 2, 2 };
            AmplitudeLine.StrokeThickness = 2;

            // Passing this resolves the AmplitudeLine target name in this control's name scope.
            _animation.Begin(this);
        }

        private Storyboard CreateFadingAnimation()
        {
            // With no To value, the opacity runs from 0.3 to the line's current opacity and
            // AutoReverse plays it back, for one cycle.
            var opacityFrames = new DoubleAnimation
            {
                From = 0.3,
                RepeatBehavior = new RepeatBehavior(1),
                AutoReverse = true
            };

            var colorFrames = new ColorAnimation
            {
                From = Color.FromArgb(255, 193, 255, 99),
                RepeatBehavior = new RepeatBehavior(1),
                AutoReverse = true
            };

            var storyboard = new Storyboard();
            storyboard.Children.Add(opacityFrames);
            storyboard.Children.Add(colorFrames);

            Storyboard.SetTargetName(opacityFrames, AmplitudeLine.Name);
            Storyboard.SetTargetName(colorFrames, AmplitudeLine.Name);
            Storyboard.SetTargetProperty(opacityFrames, new PropertyPath(OpacityProperty));
            Storyboard.SetTargetProperty(colorFrames, new PropertyPath("Stroke.Color"));

            // Restores the captured stroke brush, thickness and dash pattern after every run,
            // undoing both the dashed style and the animated colour.
            storyboard.Completed += (sender, args) =>
                                    {
                                        AmplitudeLine.Stroke = _amplitudeLineColor;
                                        AmplitudeLine.StrokeThickness = _amplitudeLineThickness;
                                        AmplitudeLine.StrokeDashArray = _amplitudeLineDashes;
                                    };

            return storyboard;
        }

        #endregion
    }
}
