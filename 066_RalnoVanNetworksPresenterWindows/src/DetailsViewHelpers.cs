using System;
using System.Windows;
using System.Windows.Controls;
using RalnoVan.Inssider.Windows.Services;
using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.NetworksPresenter.Windows
{
    // Helpers called by the details views and BssidViewModel that touch only the model and
    // framework classes: each does the one call it stands for.

    /// <summary>A device's address as text.</summary>
    internal static class ClientIdentifierReader
    {
        public static string Read(IBaseDeviceDetails device) => device?.ItsMacAddress?.ToString();
    }

    /// <summary>The SSID a BSSID broadcasts.</summary>
    internal static class ClientSsid
    {
        public static string GetSsid(IBssidDetails bssid) => bssid?.ItsSsid;
    }

    internal static class StringEqualityChecker
    {
        public static bool AreEqual(string first, string second) => string.Equals(first, second);
    }

    /// <summary>A device name as shown: the text itself.</summary>
    internal static class ClientNameFormatter
    {
        public static string Format(string name) => name;
    }

    internal static class LabelValueFormatter
    {
        public static string Format(Uri uri) => uri?.ToString();
    }

    /// <summary>A picture of a chart's container on the clipboard.</summary>
    internal static class GraphContainerClearer
    {
        public static void Invoke(FrameworkElement container) => ClipboardService.CopyImageToClipboard(container);
    }

    /// <summary>A table's text with a picture of its grid on the clipboard.</summary>
    internal static class DataGridCutter
    {
        public static void CutAndCopyToClipboard(string text, FrameworkElement grid) => ClipboardService.CopyTableToClipboard(text, grid);
    }

    internal static class ActionWrapper
    {
        public static Action Wrap(Action action) => action;
    }

    /// <summary>Runs the action on each click of the button.</summary>
    internal static class ClickBinder
    {
        public static void Bind(Button button, Action action)
        {
            button.Click += (sender, e) => action();
        }
    }

    /// <summary>The address as the radio list shows it (weak guess: as read).</summary>
    internal static class SingletonHolder045
    {
        public static string Format(string identifier) => identifier;
    }

    /// <summary>Stands for a hidden string the SSID is compared with: an opaque key of its own.</summary>
    internal static class SingletonHolder046
    {
        public static string GetValue(IBssidDetails bssid) => "SingletonHolder046.GetValue";
    }
}
