using System.Windows.Controls;
using System.Windows.Input;

namespace RalnoVan.Infrastructure.Windows
{
    /// <summary>
    /// Moves the focus to a text box that would otherwise lose it to another control of its window.
    /// </summary>
    public class TextBoxFocusHelper
    {
        public void MakeFocus(TextBox textBox)
        {
            textBox.Focus();
            Keyboard.Focus(textBox);
        }
    }
}
