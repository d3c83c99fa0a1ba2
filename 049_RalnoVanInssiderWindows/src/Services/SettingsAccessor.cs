/*
 * Keeps application settings behind a typed read/write interface and moves saved user settings
 * forward when the program is upgraded. Subclasses supply the storage through GetValue, PutValue
 * and Save. ReadDefaultSetting and WriteDefaultSetting wrap those with logging, and each write
 * publishes an AppSettingUpdatedEvent carrying the old and new values. The upgrade helpers work on
 * the per-user user.config file on disk. One copies older per-version config files into the
 * current settings folder. The others rewrite saved time-graph lists from older XML shapes by
 * reading the file with XDocument and writing the result back through WriteDefaultSetting. Dispose
 * calls Save, so stored changes are written out when the accessor is disposed.
 */
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Windows.Enums;
using RalnoVan.Inssider.Windows.Models;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Models;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace RalnoVan.Inssider.Windows.Services
{
    public abstract class SettingsAccessor
        : IAppSettingsAccessor, IDisposable
    {
        /// <summary>
        /// Used only to publish an update event after each successful PutValue.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;
        protected abstract object GetValue(string key);
        protected abstract void PutValue<T>(T value, string key);
        protected abstract void Save();

        protected SettingsAccessor(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }
        /// <summary>
        /// Returns default(T) when the store raises one of the four configuration exceptions caught
        /// below, so callers cannot tell a failed read from a stored default. The cast is
        /// unguarded: a stored value of another type throws InvalidCastException, which is not
        /// caught here.
        /// </summary>
        public T ReadDefaultSetting<T>(string key)
        {
            T retval = default(T);
            try
            {
                retval = (T)GetValue(key);
            }
            catch (ConfigurationException e)
            {
                LogHelper.Writer.Error("Unable to parse configuration file: {0}", e.NiceMessage());
            }
            catch (SettingsPropertyNotFoundException ex)
            {
                AppSingletonConstants.ApplicationLogger.Error("SettingsAccessor.ReadDefaultSetting() " + ex.NiceMessage());
            }
            catch (SettingsPropertyIsReadOnlyException ex)
            {
                AppSingletonConstants.ApplicationLogger.Error("SettingsAccessor.ReadDefaultSetting() " + ex.NiceMessage());
            }
            catch (SettingsPropertyWrongTypeException ex)
            {
                AppSingletonConstants.ApplicationLogger.Error("SettingsAccessor.ReadDefaultSetting() " + ex.NiceMessage());
            }

            return retval;
        }


        /// <summary>
        /// The old value is read before PutValue so the published event can carry both values. If
        /// PutValue throws a caught exception, no event is published. This method does not call
        /// Save; in this class Save is reached only through Dispose.
        /// </summary>
        public void WriteDefaultSetting<T>(string key, T value)
        {
            try
            {
                // A failed read here is logged and yields default(T), which then becomes the
                // event's old value.
                T oldValue = ReadDefaultSetting<T>(key);
                PutValue(value, key);
                // Subscribers are keyed by the closed generic type, so only listeners of
                // AppSettingUpdatedEvent<T> for this exact T receive the change.
                _eventAggregator.GetEvent<AppSettingUpdatedEvent<T>>().Publish(new AppSetting<T>(key, oldValue, value));
            }
            catch (ConfigurationException e)
            {
                LogHelper.Writer.Error("Unable to parse configuration file: {0}", e.NiceMessage());
            }
            catch (SettingsPropertyNotFoundException ex)
            {
                AppSingletonConstants.ApplicationLogger.Error("SettingsAccessor.WriteDefaultSetting() " + ex.NiceMessage());
            }
            catch (SettingsPropertyIsReadOnlyException ex)
            {
                AppSingletonConstants.ApplicationLogger.Error("SettingsAccessor.WriteDefaultSetting() " + ex.NiceMessage());
            }
            catch (SettingsPropertyWrongTypeException ex)
            {
                AppSingletonConstants.ApplicationLogger.Error("SettingsAccessor.WriteDefaultSetting() " + ex.NiceMessage());
            }
        }

        /// <summary>
        /// File name of the per-user settings file inside each version folder.
        /// </summary>
        private const string inSSIderSettingsKey = "user.config";

        /// <summary>
        /// Copies settings from older sibling settings folders into the current one, then deletes
        /// those siblings. Any exception is logged and swallowed, so a partial copy can remain.
        /// </summary>
        protected void PreparePreviousSettingsForUpgrade()
        {
            try
            {
                // The entry executable's name without extension; sibling folders count as earlier
                // installs of this program only if their name contains it.
                string currentConfiguration = Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location);
                // The user config path ends in <settings folder>/<version>/user.config. Stripping
                // the file name and then the version folder leaves the current settings folder.
                string newSettingsDir = Path.GetDirectoryName(Path.GetDirectoryName(ConfigurationManager
               .OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath));

                if (newSettingsDir == null)
                    return;

                // Parent folder that holds the current settings folder and its siblings.
                string configurationsDirectory = Path.GetDirectoryName(newSettingsDir);
                List<string> versionedConfigurations = Directory.GetDirectories(configurationsDirectory).Where(
                    delegate (string row)
                    {
                        // Excludes the current folder so it is neither copied onto itself nor
                        // deleted below.
                        return row.Contains(currentConfiguration) &&
                            !string.Equals(newSettingsDir, row);
                    }).ToList();

                foreach (string configuration in versionedConfigurations)
                {
                    foreach (string subDir in Directory.GetDirectories(configuration))
                    {
                        string version = Path.GetFileName(subDir);

                        if (version != null)
                        {
                            // fileToCopy is the target inside the current folder; destFile is the
                            // source in the old folder.
                            string fileToCopy = Path.Combine(Path.Combine(newSettingsDir, version), inSSIderSettingsKey);
                            string destFile = Path.Combine(subDir, inSSIderSettingsKey);
                            // Copies only when the current folder lacks that version's file, so an
                            // existing setting is never overwritten. Example: old folder has
                            // 1.2/user.config and the current folder has no 1.2, so 1.2 is created
                            // and the file copied.
                            if (!File.Exists(fileToCopy) && File.Exists(destFile))
                            {
                                Directory.CreateDirectory(Path.Combine(newSettingsDir, version));
                                File.Copy(destFile, fileToCopy);
                            }
                        }
                    }
                }

                // Deletion runs only after every copy succeeded; an exception during copying skips
                // it through the catch.
                foreach (string row in versionedConfigurations)
                {
                    Directory.Delete(row, true);
                }
            }
            catch (Exception e)
            {
                LogHelper.Writer.Error("Exception while trying to copy the existing settings: {0}", e.NiceMessage());
            }
        }

        /// <summary>
        /// Converts the three saved time-graph lists in user.config from the list-of-types shape to
        /// the list-of-state-models shape. One failing view stops the remaining ones, because the
        /// single catch surrounds all three calls.
        /// </summary>
        protected void MigrateTimeGraphsToTonicVersion_1_3_0_1()
        {
            try
            {
                string newSettingsFile = GetUserConfigFilePath();

                if (newSettingsFile == null)
                    return;

                UpdateSavedTimeGraphsToTonicVersionV1_3_0_1(newSettingsFile, TonicViewState.ESSID);

                UpdateSavedTimeGraphsToTonicVersionV1_3_0_1(newSettingsFile, TonicViewState.BSSID);

                UpdateSavedTimeGraphsToTonicVersionV1_3_0_1(newSettingsFile, TonicViewState.Client);
            }
            catch (Exception e)
            {
                LogHelper.Writer.Error("Exception while trying to update saved Time Graph format and type in user.config : {0}", e.NiceMessage());
            }
        }

        /// <summary>
        /// Runs only when the setting still holds an ArrayOfTimeGraphsType element, meaning the
        /// older shape. A list already converted is left alone.
        /// </summary>
        private void UpdateSavedTimeGraphsToTonicVersionV1_3_0_1(string iFileToUpdate, TonicViewState iView)
        {
            string settingKey = GetSettingKeyNameFromView(iView);

            XDocument xdocument = XDocument.Load(iFileToUpdate);
            IEnumerable<XElement> results = xdocument.Descendants("setting")
                        .Where(e => (string)e.Attribute("name") == settingKey);
            if (results == null)
                return;

            if (results.Descendants("ArrayOfTimeGraphsType").FirstOrDefault() == null)
                return;

            List<TimeGraphsType> defaultTimeGraphList = GetDefaultTimeGraphSelectedListForView(iView);
            List<TimeGraphsType> oldTimeGraphList = GetOldTimeGraphSelectedList(iFileToUpdate, settingKey, iView);
            List<TimeGraphStateModel> updatedTimeGraphList = new List<TimeGraphStateModel>();

            // Every type in the old list was selected, so each becomes a selected entry, in its
            // old order.
            foreach (TimeGraphsType timeGraphType in oldTimeGraphList)
            {
                updatedTimeGraphList.Add(new TimeGraphStateModel { ItsTimeGraphType = timeGraphType, ItsSelectedFlag = true });
            }

            foreach (TimeGraphsType timeGraphType in defaultTimeGraphList)
            {
                if (!oldTimeGraphList.Contains(timeGraphType))
                {
                    updatedTimeGraphList.Add(new TimeGraphStateModel { ItsTimeGraphType = timeGraphType, ItsSelectedFlag = oldTimeGraphList.Contains(timeGraphType) });
                }
            }

            // Written through the subclass store rather than into the XML file, so the file on
            // disk keeps the old shape until Save runs.
            WriteDefaultSetting<List<TimeGraphStateModel>>(settingKey, updatedTimeGraphList);
        }

        /// <summary>
        /// Maps each view to the user.config setting name that holds its time-graph list.
        /// </summary>
        private string GetSettingKeyNameFromView(TonicViewState iView)
        {
            switch (iView)
            {
                case TonicViewState.ESSID:
                    return "essidViewTimeGraphList";
                case TonicViewState.BSSID:
                    return "bssidViewTimeGraphList";
                case TonicViewState.Client:
                    return "clientViewTimeGraphList";
                default:
                    return "";
            }
        }

        private List<TimeGraphsType> GetDefaultTimeGraphSelectedListForView(TonicViewState iView)
        {
            switch (iView)
            {
                case TonicViewState.ESSID:
                    List<TimeGraphsType> networkDefaultTimeGraphList = new List<TimeGraphsType>();
                    networkDefaultTimeGraphList.Add(TimeGraphsType.NetworkSignalStrength);
                    return networkDefaultTimeGraphList;
                case TonicViewState.BSSID:
                    List<TimeGraphsType> accessPointDefaultTimeGraphList = new List<TimeGraphsType>();
                    accessPointDefaultTimeGraphList.Add(TimeGraphsType.APSignalStrength);
                    accessPointDefaultTimeGraphList.Add(TimeGraphsType.Retries);
                    accessPointDefaultTimeGraphList.Add(TimeGraphsType.ClientTxMCS);
                    accessPointDefaultTimeGraphList.Add(TimeGraphsType.APTxMCS);
                    accessPointDefaultTimeGraphList.Add(TimeGraphsType.APTxDataRate);
                    return accessPointDefaultTimeGraphList;
                case TonicViewState.Client:
                    List<TimeGraphsType> clientDefaultTimeGraphList = new List<TimeGraphsType>();
                    clientDefaultTimeGraphList.Add(TimeGraphsType.ClientSignalStrength);
                    clientDefaultTimeGraphList.Add(TimeGraphsType.Retries);
                    clientDefaultTimeGraphList.Add(TimeGraphsType.ClientTxMCS);
                    clientDefaultTimeGraphList.Add(TimeGraphsType.APTxMCS);
                    clientDefaultTimeGraphList.Add(TimeGraphsType.APTxDataRate);
                    return clientDefaultTimeGraphList;
                default:
                    return new List<TimeGraphsType>();
            }
        }

        /// <summary>
        /// Reads the older list-of-types shape. The generic "SignalStrength" is mapped to the
        /// view-specific signal type, and other entries are parsed by name.
        /// </summary>
        private List<TimeGraphsType> GetOldTimeGraphSelectedList(string iFileToUpdate, string iSettingsKeyName, TonicViewState iView)
        {
            List<TimeGraphsType> oldTimeGraphList = new List<TimeGraphsType>();

            string settingKey = iSettingsKeyName;

            XDocument xdocument = XDocument.Load(iFileToUpdate);
            IEnumerable<XElement> results = xdocument.Descendants("setting")
                        .Where(e => (string)e.Attribute("name") == settingKey);
            if (results != null)
            {

                // pull out current user values for the setting key
                XElement settings = results.FirstOrDefault()?.Descendants("ArrayOfTimeGraphsType")?.FirstOrDefault();
                if (settings != null)
                {

                    // enumerate the items and assign them to the current collection
                    foreach (XElement item in settings.Descendants("TimeGraphsType"))
                    {
                        if (item.Value.Equals("SignalStrength"))
                        {
                            switch (iView)
                            {
                                case TonicViewState.ESSID:
                                    oldTimeGraphList.Add(TimeGraphsType.NetworkSignalStrength);
                                    break;
                                case TonicViewState.BSSID:
                                    oldTimeGraphList.Add(TimeGraphsType.APSignalStrength);
                                    break;
                                case TonicViewState.Client:
                                    oldTimeGraphList.Add(TimeGraphsType.ClientSignalStrength);
                                    break;
                            }

                        }
                        else
                        {
                            TimeGraphsType timeGraphTypeEnum;
                            // If the text does not name a TimeGraphsType, TryParse leaves the
                            // enum's default value, and that value is added.
                            System.Enum.TryParse(item.Value, out timeGraphTypeEnum);
                            oldTimeGraphList.Add(timeGraphTypeEnum);
                        }
                    }
                }
            }
            return oldTimeGraphList;
        }

        protected void MigrateTimeGraphsToTonicVersion_1_4_0_0()
        {
            try
            {
                string newSettingsFile = GetUserConfigFilePath();

                if (newSettingsFile == null)
                    return;

                UpdateSavedTimeGraphsToTonicVersionV1_4_0_0(newSettingsFile, TonicViewState.ESSID);

                UpdateSavedTimeGraphsToTonicVersionV1_4_0_0(newSettingsFile, TonicViewState.BSSID);

                UpdateSavedTimeGraphsToTonicVersionV1_4_0_0(newSettingsFile, TonicViewState.Client);
            }
            catch (Exception e)
            {
                LogHelper.Writer.Error("Exception while trying to update saved Time Graph format and type in user.config : {0}", e.NiceMessage());
            }
        }

        private void UpdateSavedTimeGraphsToTonicVersionV1_4_0_0(string iFileToUpdate, TonicViewState iView)
        {
            string settingKey = GetSettingKeyNameFromView(iView);

            IEnumerable<XElement> results = XDocument.Load(iFileToUpdate).Descendants("setting")
                        .Where(e => (string)e.Attribute("name") == settingKey);
            if (results == null)
                return;

            // Proceeds only when the setting holds an ArrayOfTimeGraphStateModel element.
            if (results.Descendants("ArrayOfTimeGraphStateModel").FirstOrDefault() == null)
                return;

            List<TimeGraphStateModel> updatedTimeGraphList = new List<TimeGraphStateModel>();
            // The list created on the previous line is replaced by this result.
            updatedTimeGraphList = GetOlderTimeGraphSelectedList(iFileToUpdate, settingKey, iView);
            WriteDefaultSetting<List<TimeGraphStateModel>>(settingKey, updatedTimeGraphList);

        }

        /// <summary>
        /// Rebuilds the state-model list from XML, keeping each entry's selected flag. A flag
        /// counts as selected only when its text is exactly "true".
        /// </summary>
        private List<TimeGraphStateModel> GetOlderTimeGraphSelectedList(string iFileToUpdate, string iSettingsKeyName, TonicViewState iView)
        {
            List<TimeGraphStateModel> oldTimeGraphList = new List<TimeGraphStateModel>();

            XDocument xdocument = XDocument.Load(iFileToUpdate);
            IEnumerable<XElement> results = xdocument.Descendants("setting")
                        .Where(e => (string)e.Attribute("name") == iSettingsKeyName);

            if (results == null)
                return oldTimeGraphList;

            // pull out current user values for the setting key
            XElement settings = results.FirstOrDefault()?.Descendants("ArrayOfTimeGraphStateModel")?.FirstOrDefault();
            if (settings == null)
                return oldTimeGraphList;

            // enumerate the items and assign them to the current collection
            foreach (XElement item in settings?.Descendants("TimeGraphStateModel"))
            {
                string timeGraphTypeValue = item.Descendants("ItsTimeGraphType").FirstOrDefault()?.Value;
                TimeGraphsType timeGraphTypeEnum;
                System.Enum.TryParse(timeGraphTypeValue, out timeGraphTypeEnum);
                string isTimeGraphSelectedBool = item.Descendants("ItsSelectedFlag").FirstOrDefault()?.Value;

                // A generic signal entry is replaced per view, and `continue` skips the plain copy
                // below. The Client view also gains ClientAPSignalStrength and
                // NetworkSignalStrength, both selected, in addition to ClientSignalStrength with
                // its original flag.
                if(timeGraphTypeValue.Equals("SignalStrength"))
                {
                    switch (iView)
                    {
                        case TonicViewState.ESSID:
                            oldTimeGraphList.Add(new TimeGraphStateModel { ItsTimeGraphType = TimeGraphsType.NetworkSignalStrength, ItsSelectedFlag = isTimeGraphSelectedBool.Equals("true") ? true : false });
                            break;
                        case TonicViewState.BSSID:
                            oldTimeGraphList.Add(new TimeGraphStateModel { ItsTimeGraphType = TimeGraphsType.APSignalStrength, ItsSelectedFlag = isTimeGraphSelectedBool.Equals("true") ? true : false });
                            break;
                        case TonicViewState.Client:
                            oldTimeGraphList.Add(new TimeGraphStateModel { ItsTimeGraphType = TimeGraphsType.ClientSignalStrength, ItsSelectedFlag = isTimeGraphSelectedBool.Equals("true") ? true : false });
                            oldTimeGraphList.Add(new TimeGraphStateModel { ItsTimeGraphType = TimeGraphsType.ClientAPSignalStrength, ItsSelectedFlag = true });
                            oldTimeGraphList.Add(new TimeGraphStateModel { ItsTimeGraphType = TimeGraphsType.NetworkSignalStrength, ItsSelectedFlag = true });
                            break;
                    }
                    continue;
                }
                else
                {
                    oldTimeGraphList.Add(new TimeGraphStateModel { ItsTimeGraphType = timeGraphTypeEnum, ItsSelectedFlag = isTimeGraphSelectedBool.Equals("true") ? true : false });
                }
            }

            return oldTimeGraphList;
        }

        /// <summary>
        /// Returns the user.config path inside one version folder of the current settings folder,
        /// or null when there is no folder.
        /// </summary>
        private string GetUserConfigFilePath()
        {
            string newSettingsDir = Path.GetDirectoryName(Path.GetDirectoryName(ConfigurationManager
               .OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath));

            if (newSettingsDir == null)
                return null;

            string[] newSettingsDirArr = Directory.GetDirectories(newSettingsDir);
            if(newSettingsDirArr == null)
            {
                return null;
            }

            if (newSettingsDirArr.Count() == 0)
            {
                return null;
            }

            // Takes the last entry in the order Directory.GetDirectories returns them.
            string newSettingsDirLast = Path.GetFileName(newSettingsDirArr.Last());

            if (newSettingsDirLast == null)
                return null;

            return Path.Combine(Path.Combine(newSettingsDir, newSettingsDirLast), inSSIderSettingsKey);
        }

        /// <summary>
        /// Disposing flushes stored changes through the subclass's Save.
        /// </summary>
        public void Dispose()
        {
            Save();
        }
    }
}
