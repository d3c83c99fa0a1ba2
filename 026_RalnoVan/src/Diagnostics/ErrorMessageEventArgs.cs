using System;
using System.Windows.Forms;

namespace RalnoVan.Diagnostics
{
    /// <summary>
    /// An error to show the user: its text, the title of the box it is shown in and the box's icon.
    /// </summary>
    public class ErrorMessageEventArgs : EventArgs
    {
        public ErrorMessageEventArgs(string errorMessage, string title)
        {
            ErrorMessage = errorMessage;
            Title = title;
            Icon = MessageBoxIcon.Error;
        }

        public string ErrorMessage { get; private set; }

        public string Title { get; private set; }

        public MessageBoxIcon Icon { get; set; }
    }
}
