/*
 * Opens addresses in the system's default handler, either directly or wrapped in an analytics
 * link-tracking address. Strings and Uri objects both go through the string overload, which shows
 * launch failures in a message box.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows;

namespace RalnoVan.Infrastructure.Windows.Services
{
    public static class UrlNavigator
    {
        public static void NavigateInBrowserWithAnalyticsTracking(string uri, string source)
        {
            // The target and source are appended as they stand, without encoding.
            var newUri = "http://analytics.ralnovan.example/link-tracking/?url=" + uri + "?source=" + source;
            newUri.NavigateInBrowser();
        }

        public static void NavigateInBrowser(this Uri uri)
        {
            uri.ToString().NavigateInBrowser();
        }

        public static void NavigateInBrowser(this string uri)
        {
            // A null or empty address does nothing.
            if (!string.IsNullOrEmpty(uri))
            {
                try
                {
                    Process.Start(uri.ToString());
                }
                catch (InvalidOperationException ex)
                {
                    // These three failures are shown to the user instead of being thrown, so
                    // callers never receive them.
                    MessageBox.Show(ex.Message, Properties.Resources.TASKBAR_NAV_ERROR_CAPTION);
                }
                catch (Win32Exception ex)
                {
                    MessageBox.Show(ex.Message, Properties.Resources.TASKBAR_NAV_ERROR_CAPTION);
                }
                catch (FileNotFoundException ex)
                {
                    MessageBox.Show(ex.Message, Properties.Resources.TASKBAR_NAV_ERROR_CAPTION);
                }
            }
        }
    }
}
