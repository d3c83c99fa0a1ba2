using System.Windows;

namespace RalnoVan.ExceptionHandling
{
    /// <summary>
    /// The window that asks whether an error report may be sent; its DataContext is an
    /// <see cref="ViewModels.ExceptionWindowViewModel"/>, and ShowDialog returns true to send.
    /// </summary>
    public class ExceptionWindow : Window
    {
        public ExceptionWindow()
        {
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
        }
    }
}
