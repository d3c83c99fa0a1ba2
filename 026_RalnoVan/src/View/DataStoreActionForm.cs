using System.Drawing;
using System.Windows.Forms;

namespace RalnoVan.View
{
    public sealed partial class DataStoreActionForm : Form
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DataStoreActionForm()
        {
            InitializeComponent();
            // Reduces flicker when the message and icon are swapped while shown.
            this.DoubleBuffered = true;
        }

        /// <summary>
        /// Displays the window with the specified message and icon, centered on its parent.
        /// </summary>
        /// <param name="message">Message to display</param>
        /// <param name="parent">Window to use as its parent</param>
        /// <param name="icon">Icon to display</param>
        public void Show(string message, Form parent,Image icon)
        {
            this.iconPictureBox.Image = icon;
            this.messageLabel.Text = message;
            // Repeated calls reuse the open window and only update its content.
            if (!this.Visible)
            {
                this.Show(parent);
            }
            // Re-centred on every call, since the parent may differ between calls.
            CenterToParent();
        }
    }
}
