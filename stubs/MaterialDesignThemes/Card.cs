// Stand-in for MaterialDesignThemes (not served by any registry here): the Card content control.
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://materialdesigninxaml.net/winfx/xaml/themes", "MaterialDesignThemes.Wpf")]

namespace MaterialDesignThemes.Wpf
{
    /// <summary>A panel that holds one piece of content.</summary>
    public class Card : ContentControl
    {
    }
}
