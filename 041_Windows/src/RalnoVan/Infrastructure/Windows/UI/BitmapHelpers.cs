/*
 * Renders a WPF element into a 96-dpi premultiplied-alpha bitmap, writes a bitmap to disk as a
 * single-frame PNG, and fades an element's opacity to zero before running a callback. Each helper
 * is an independent extension method, and the fade uses a small private holder so the completion
 * handler can reach the caller's callback.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace RalnoVan.Infrastructure.Windows.UI
{
	public static class BitmapHelpers
	{
		public static BitmapSource ToBitmapSource(this FrameworkElement element, Size size)
		{
			// Any side below 1 resets both sides to 1, so 0x300 becomes 1x1, not 1x300; the int
			// casts also truncate, so 10.7 becomes 10.
			if (size.Height < 1 || size.Width < 1)
			{
				size = new Size(1, 1);
			}
			RenderTargetBitmap renderTargetBitmap = new RenderTargetBitmap((int)size.Width, (int)size.Height, 96, 96, PixelFormats.Pbgra32);
			renderTargetBitmap.Render(element);
			return renderTargetBitmap;
		}
		public static void SaveBitmap(this BitmapSource bmp, string path)
		{
			PngBitmapEncoder pngBitmapEncoder = new PngBitmapEncoder();
			pngBitmapEncoder.Frames.Add(BitmapFrame.Create(bmp));
			// File.Create overwrites any existing file at the path.
			using (FileStream fileStream = File.Create(path))
			{
				pngBitmapEncoder.Save(fileStream);
			}
		}
		public static void FadeAnimate(this UIElement element, TimeSpan timespan, Action callback)
		{
			FadeCallbackTarget target = new FadeCallbackTarget();
			target.Callback = callback;
			// The fade always starts from full opacity, whatever the element's current opacity is.
			DoubleAnimation animation = new DoubleAnimation(1.0, 0.0, new Duration(timespan));
			animation.Completed += target.OnAnimationCompleted;
			element.BeginAnimation(UIElement.OpacityProperty, animation);
		}
		private sealed class FadeCallbackTarget
		{
			public Action Callback;

			internal void OnAnimationCompleted(object sender, EventArgs e)
			{
				Callback();
			}
		}
	}
}
