using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace RalnoVan.Infrastructure.Windows.UI.Animation
{
	/// <summary>
	/// Animates a GridLength (a row's Height or a column's Width) from From to To in pixels, linearly over the
	/// timeline's duration. WPF has no built-in animation for GridLength.
	/// </summary>
	public class GridLengthAnimation : AnimationTimeline
	{
		public static readonly DependencyProperty FromProperty =
			DependencyProperty.Register("From", typeof(GridLength), typeof(GridLengthAnimation));

		public static readonly DependencyProperty ToProperty =
			DependencyProperty.Register("To", typeof(GridLength), typeof(GridLengthAnimation));

		public GridLength From
		{
			get { return (GridLength)GetValue(FromProperty); }
			set { SetValue(FromProperty, value); }
		}

		public GridLength To
		{
			get { return (GridLength)GetValue(ToProperty); }
			set { SetValue(ToProperty, value); }
		}

		public override Type TargetPropertyType
		{
			get { return typeof(GridLength); }
		}

		public override object GetCurrentValue(object defaultOriginValue, object defaultDestinationValue, AnimationClock animationClock)
		{
			double progress = animationClock.CurrentProgress ?? 0.0;
			double from = From.Value;
			double to = To.Value;

			return new GridLength(from + (to - from) * progress, GridUnitType.Pixel);
		}

		protected override Freezable CreateInstanceCore()
		{
			return new GridLengthAnimation();
		}
	}
}
