/*
 * Turns a WiFiEvents flag set into an ordered list of icon glyph strings, each paired with a brush
 * chosen from the event's severity. Convert puts a fresh collection in a field and tests each flag
 * in a fixed order. For each flag that is set, it calls AddToEventsToShow, which looks up the
 * glyph and the brush and appends an item to that field. The four brush properties are set from
 * outside the converter, and the conversion is one-way.
 */
using RalnoVan.NetworksPresenter.Windows.Models;
using RalnoVan.WiFi.Core.Enums;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    public class WiFiEventsToColoredIconListConverter : IValueConverter
    {
        /// <summary>
        /// Holds the collection for the current Convert call. It is replaced at the start of each
        /// call, so a list returned earlier is not changed later. AddToEventsToShow appends here
        /// and needs Convert to have created it first.
        /// </summary>
        ObservableCollection<WiFiEventColoredIcon> itsShenanigans;
        SolidColorBrush itsInformationalColorBrush;
        SolidColorBrush itsWarningColorBrush;
        SolidColorBrush itsCriticalColorBrush;
        SolidColorBrush itsDefaultColorBrush;

        /// <summary>
        /// The four brush properties are plain read-write wrappers with no default value. A brush
        /// that is never assigned stays null, and icons of that severity get a null color.
        /// </summary>
        public SolidColorBrush ItsInformationalColorBrush
        {
            get { return itsInformationalColorBrush; }
            set { itsInformationalColorBrush = value; }
        }
        public SolidColorBrush ItsWarningColorBrush
        {
            get { return itsWarningColorBrush; }
            set { itsWarningColorBrush = value; }
        }
        public SolidColorBrush ItsCriticalColorBrush
        {
            get { return itsCriticalColorBrush; }
            set { itsCriticalColorBrush = value; }
        }
        public SolidColorBrush ItsDefaultColorBrush
        {
            get { return itsDefaultColorBrush; }
            set { itsDefaultColorBrush = value; }
        }

        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            itsShenanigans = new ObservableCollection<WiFiEventColoredIcon>();

            // Null and WPF's DependencyProperty.UnsetValue both return an empty collection rather
            // than null, so a bound list gets no items instead of a null source.
            if (value == null) return itsShenanigans;
            if (value == DependencyProperty.UnsetValue) return itsShenanigans;

            // Any other value that is not a WiFiEvents makes this cast throw InvalidCastException.
            var events = (WiFiEvents)value;

            #region use bitwise to check if events has these flags

            // Each check masks out one flag and compares it back, so every set flag adds its own
            // icon. Items come out in the order of these checks, not by bit value. For example,
            // AP_Unsecured | WiFi_Roaming yields two items, AP_Unsecured first and then
            // WiFi_Roaming.
            if ((events & WiFiEvents.AP_Unresponsive) == WiFiEvents.AP_Unresponsive)
                AddToEventsToShow(WiFiEvents.AP_Unresponsive);

            if ((events & WiFiEvents.AP_Unsecured) == WiFiEvents.AP_Unsecured)
                AddToEventsToShow(WiFiEvents.AP_Unsecured);

            if ((events & WiFiEvents.Client_Unresponsive) == WiFiEvents.Client_Unresponsive)
                AddToEventsToShow(WiFiEvents.Client_Unresponsive);

            if ((events & WiFiEvents.AP_Address_Changed) == WiFiEvents.AP_Address_Changed)
                AddToEventsToShow(WiFiEvents.AP_Address_Changed);

            if ((events & WiFiEvents.WiFi_Connectivity_Lost) == WiFiEvents.WiFi_Connectivity_Lost)
                AddToEventsToShow(WiFiEvents.WiFi_Connectivity_Lost);

            if ((events & WiFiEvents.WiFi_Connectivity_Regained) == WiFiEvents.WiFi_Connectivity_Regained)
                AddToEventsToShow(WiFiEvents.WiFi_Connectivity_Regained);

            if ((events & WiFiEvents.WiFi_Roaming) == WiFiEvents.WiFi_Roaming)
                AddToEventsToShow(WiFiEvents.WiFi_Roaming);

            if ((events & WiFiEvents.AP_DifferentSecurityKey) == WiFiEvents.AP_DifferentSecurityKey)
                AddToEventsToShow(WiFiEvents.AP_DifferentSecurityKey);

            if ((events & WiFiEvents.AP_DifferentSSID) == WiFiEvents.AP_DifferentSSID)
                AddToEventsToShow(WiFiEvents.AP_DifferentSSID);

            if ((events & WiFiEvents.AP_MaxClientLoad) == WiFiEvents.AP_MaxClientLoad)
                AddToEventsToShow(WiFiEvents.AP_MaxClientLoad);

            if ((events & WiFiEvents.ADAPTER_PluggedIn) == WiFiEvents.ADAPTER_PluggedIn)
                AddToEventsToShow(WiFiEvents.ADAPTER_PluggedIn);

            if ((events & WiFiEvents.ADAPTER_Unplugged) == WiFiEvents.ADAPTER_Unplugged)
                AddToEventsToShow(WiFiEvents.ADAPTER_Unplugged);

            if ((events & WiFiEvents.Policy_Violation) == WiFiEvents.Policy_Violation)
                AddToEventsToShow(WiFiEvents.Policy_Violation);

            if ((events & WiFiEvents.Internet_Connectivity_Lost) == WiFiEvents.Internet_Connectivity_Lost)
                AddToEventsToShow(WiFiEvents.Internet_Connectivity_Lost);

            if ((events & WiFiEvents.Internet_Connectivity_Regained) == WiFiEvents.Internet_Connectivity_Regained)
                AddToEventsToShow(WiFiEvents.Internet_Connectivity_Regained);

            if ((events & WiFiEvents.Network_UndesiredAP) == WiFiEvents.Network_UndesiredAP)
                AddToEventsToShow(WiFiEvents.Network_UndesiredAP);

            if ((events & WiFiEvents.Help_Request) == WiFiEvents.Help_Request)
                AddToEventsToShow(WiFiEvents.Help_Request);

            if ((events & WiFiEvents.Client_UndesiredSSID) == WiFiEvents.Client_UndesiredSSID)
                AddToEventsToShow(WiFiEvents.Client_UndesiredSSID);

            if ((events & WiFiEvents.Network_UndesiredSSID) == WiFiEvents.Network_UndesiredSSID)
                AddToEventsToShow(WiFiEvents.Network_UndesiredSSID);

            if ((events & WiFiEvents.Channel_HighUtilization) == WiFiEvents.Channel_HighUtilization)
                AddToEventsToShow(WiFiEvents.Channel_HighUtilization);

            if ((events & WiFiEvents.Channel_Interference) == WiFiEvents.Channel_Interference)
                AddToEventsToShow(WiFiEvents.Channel_Interference);

            if ((events & WiFiEvents.Client_LowSignal) == WiFiEvents.Client_LowSignal)
                AddToEventsToShow(WiFiEvents.Client_LowSignal);

            // AP_Rebooted and Client_Roamed have no case in WiFiEventIconString. Their items get
            // the empty default glyph but still get a severity brush.
            if ((events & WiFiEvents.AP_Rebooted) == WiFiEvents.AP_Rebooted)
                AddToEventsToShow(WiFiEvents.AP_Rebooted);

            if ((events & WiFiEvents.Client_Roamed) == WiFiEvents.Client_Roamed)
                AddToEventsToShow(WiFiEvents.Client_Roamed);
            
            #endregion

            // Returns the instance held in the field. The next call assigns a new collection
            // instead of clearing this one.
            return itsShenanigans;
        }

        /// <summary>
        /// Builds one item from the single flag's glyph and its severity brush, then appends it to
        /// the collection created by the current Convert call.
        /// </summary>
        void AddToEventsToShow(WiFiEvents wifiEvent)
        {
            var iconString  = WiFiEventIconString(wifiEvent);
            var colorBrush = WiFiImportanceToColorContrast(wifiEvent.Severity());

            var tempItem = new WiFiEventColoredIcon
            {
                ItsIconString = iconString,
                ItsIconColor = colorBrush
            };

            itsShenanigans.Add(tempItem);
        }

        /// <summary>
        /// Maps the three named severities to their brushes. Any other severity value falls back to
        /// ItsDefaultColorBrush.
        /// </summary>
        private Brush WiFiImportanceToColorContrast(WiFiEventSeverity importance)
        {
            var defaultColor = ItsDefaultColorBrush;

            switch (importance)
            {
                case WiFiEventSeverity.Informational:
                    return ItsInformationalColorBrush;
                case WiFiEventSeverity.Warning:
                    return ItsWarningColorBrush;
                case WiFiEventSeverity.Critical:
                    return ItsCriticalColorBrush;
                default:
                    return defaultColor;
            }
        }

        /// <summary>
        /// Looks up the glyph for one event, and several events share a glyph. A value that matches
        /// no case, such as a combination of flags, gets the empty default string.
        /// </summary>
        private string WiFiEventIconString(WiFiEvents ev)
        {
            const string defaultIconString = "";

            switch (ev)
            {
                case WiFiEvents.AP_Unresponsive:
                case WiFiEvents.AP_Unsecured:
                    return "\uE908";
                case WiFiEvents.Client_Unresponsive:
                case WiFiEvents.AP_Address_Changed:
                    return "\uE985";
                case WiFiEvents.WiFi_Connectivity_Lost:
                    return "\uE91A";
                case WiFiEvents.WiFi_Connectivity_Regained:
                    return "\uE94D";
                case WiFiEvents.AP_MaxClientLoad:
                    return "\uE984";
                case WiFiEvents.WiFi_Roaming:
                case WiFiEvents.Policy_Violation:
                case WiFiEvents.Internet_Connectivity_Regained:
                case WiFiEvents.Network_UndesiredAP:
                    return "\uE986";
                case WiFiEvents.AP_DifferentSecurityKey:
                    return "\uE93F";
                case WiFiEvents.AP_DifferentSSID:
                    return "\uE981";
                case WiFiEvents.ADAPTER_PluggedIn:
                case WiFiEvents.ADAPTER_Unplugged:
                    return "\uE987";
                case WiFiEvents.Internet_Connectivity_Lost:
                case WiFiEvents.Help_Request:
                    return "\uE98D";
                case WiFiEvents.Client_UndesiredSSID:
                    return "\uE93B";
                case WiFiEvents.Network_UndesiredSSID:
                    return "\uE977";
                case WiFiEvents.Channel_HighUtilization:
                    return "\uE946";
                case WiFiEvents.Channel_Interference:
                    return "\uE929";
                case WiFiEvents.Client_LowSignal:
                    return "\uE902";
                default:
                    return defaultIconString;
            }
        }
        
        /// <summary>
        /// One-way only: converting an icon list back to WiFiEvents throws NotSupportedException.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
