using System.Configuration;
using System.Drawing;
using RalnoVan.Diagnostics;
using RalnoVan.Local.SweepDevice.Services;
using RalnoVan.Model;

namespace Chanalyzer
{
    /// <summary>The main form's status images (none is in this code base): blank placeholders.</summary>
    internal static class Images
    {
        public static Image Loading { get; } = new Bitmap(16, 16);
    }

    /// <summary>Traces what the user did (and what went wrong for them) into the program's log.</summary>
    internal static class UserActionTracer
    {
        public static void Trace(string text)
        {
            Logger.Log(text);
        }
    }

    /// <summary>Words an exception the program cannot go on from for its log.</summary>
    internal static class UnHandledExceptionHandler
    {
        /// <summary>The settings file's error with the file and line it names; empty for none.</summary>
        public static string GetExceptionDetails(ConfigurationException exception)
        {
            if (exception == null)
            {
                return string.Empty;
            }

            return string.Format("{0} ({1}:{2})", exception.BareMessage, exception.Filename, exception.Line);
        }
    }

    /// <summary>Keeps the data model type the user chose in the program's settings.</summary>
    internal static class DataModelSettings
    {
        /// <summary>The settings name the type is kept under (hidden: an opaque key).</summary>
        public static string DataModelTypeKey => nameof(DataModelTypeKey);

        public static void SaveDataModelType(DataModelType dataModelType)
        {
            ApplicationController.ItsInstance.ItsAppSettingsAccessor?.WriteDefaultSetting<int>(DataModelTypeKey, (int)dataModelType);
        }
    }
}
