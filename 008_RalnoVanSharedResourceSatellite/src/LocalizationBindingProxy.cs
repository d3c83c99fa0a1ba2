/*
 * A WPF element that formats Value with StringFormat and publishes the text in LocalizedValue.
 * Value and StringFormat share the DataChanged callback, so changing either one recomputes the
 * output. LocalizedValue has no callback, so setting it directly triggers no formatting.
 */
namespace RalnoVan.Shared.ResourceSatellite
{
    using System;
    using System.Windows;

    public class LocalizationBindingProxy : FrameworkElement
    {
        public static readonly DependencyProperty LocalizedValueProperty =
            DependencyProperty.Register("LocalizedValue",
                typeof(string),
                typeof(LocalizationBindingProxy),
                new PropertyMetadata((PropertyChangedCallback)null));

        /// <summary>
        /// The default "{0}" renders Value as its own string, so a Value of 5 gives "5".
        /// </summary>
        public static readonly DependencyProperty StringFormatProperty =
            DependencyProperty.Register("StringFormat",
                typeof(string),
                typeof(LocalizationBindingProxy),
                new PropertyMetadata("{0}", DataChanged));

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value",
                typeof(object),
                typeof(LocalizationBindingProxy),
                new PropertyMetadata(DataChanged));

        public string LocalizedValue
        {
            get { return (string)this.GetValue(LocalizedValueProperty); }
            set { this.SetValue(LocalizedValueProperty, value); }
        }

        public string StringFormat
        {
            get { return (string)this.GetValue(StringFormatProperty); }
            set { this.SetValue(StringFormatProperty, value); }
        }

        public object Value
        {
            get { return this.GetValue(ValueProperty); }
            set { this.SetValue(ValueProperty, value); }
        }

        private static void DataChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            // DataChanged does nothing unless the sender is a LocalizationBindingProxy.
            var owner = sender as LocalizationBindingProxy;
            if (null == owner)
            {
                return;
            }

            try
            {
                // A null Value leaves LocalizedValue holding its previous text instead of clearing
                // it.
                if (null != owner.Value)
                {
                    owner.LocalizedValue = string.Format(owner.StringFormat, owner.Value);
                }
            }
            catch (Exception)
            {
                // string.Format throws on a null StringFormat or on a bad pattern such as "{1}"
                // with one argument, and the output then becomes empty instead of the exception
                // propagating.
                owner.LocalizedValue = string.Empty;
            }
        }
    }
}
