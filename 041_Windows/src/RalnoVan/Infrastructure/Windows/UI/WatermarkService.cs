/*
 * Attached Watermark property that shows an adorner over a control while the control is empty.
 * Setting the property subscribes handlers by control type: gaining focus hides the watermark, and
 * loading or losing focus shows it again when empty. Text, password, item and ItemsSource changes
 * toggle it. ItemsControls are tracked in a static dictionary keyed by their item container
 * generator, because ItemsChanged reports the generator as its sender. Showing adds a new
 * WatermarkAdorner to the adorner layer, hiding removes every WatermarkAdorner there, and IsEmpty
 * decides emptiness for each control type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;

namespace RalnoVan.Infrastructure.Windows.UI
{
    public static class WatermarkService
    {
        /// <summary>
        /// Registered in the static constructor as an attached object property with a null default;
        /// every change of its value runs OnWatermarkChanged.
        /// </summary>
        public static readonly DependencyProperty WatermarkProperty;

        /// <summary>
        /// Maps each ItemContainerGenerator to the ItemsControl that owns it; entries are never
        /// removed in this class, so tracked controls stay referenced by this static field.
        /// </summary>
        private static readonly Dictionary<object, ItemsControl> _itemsControls;

        static WatermarkService()
        {
            _itemsControls = new Dictionary<object, ItemsControl>();
            WatermarkProperty = DependencyProperty.RegisterAttached("Watermark", typeof(object),
                typeof(WatermarkService), new PropertyMetadata(null, OnWatermarkChanged));
        }

        public static object GetWatermark(DependencyObject d)
        {
            return d.GetValue(WatermarkProperty);
        }

        public static void SetWatermark(DependencyObject d, object value)
        {
            d.SetValue(WatermarkProperty, value);
        }

        private static void OnWatermarkChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The cast throws for any target that is not a Control, so the property is usable only
            // on controls.
            Control control = (Control)d;
            // Loaded is subscribed for every control type; ControlLoaded shows the watermark only
            // when IsEmpty is true and never hides it.
            control.Loaded += ControlLoaded;

            // ComboBox gets focus handlers but no text-change handler, so its watermark is
            // rechecked only on load and when focus is lost.
            if (d is ComboBox)
            {
                control.GotKeyboardFocus += ControlGotKeyboardFocus;
                control.LostKeyboardFocus += ControlLoaded;
            }

            TextBox textBox;

            if ((textBox = d as TextBox) != null)
            {
                textBox.GotKeyboardFocus += ControlGotKeyboardFocus;
                // Losing focus reuses the Loaded handler, which shows the watermark again only
                // when the text is still empty.
                textBox.LostKeyboardFocus += ControlLoaded;
                textBox.TextChanged += TextBoxBaseTextChanged;
            }

            PasswordBox passwordBox;

            if ((passwordBox = d as PasswordBox) != null)
            {
                passwordBox.GotKeyboardFocus += ControlGotKeyboardFocus;
                passwordBox.LostKeyboardFocus += ControlLoaded;
                passwordBox.PasswordChanged += PasswordBoxPasswordChanged;
            }


            ItemsControl itemsControl;

            // ComboBox is also an ItemsControl, so it is excluded here and stays on the
            // focus-based path above.
            if ((itemsControl = d as ItemsControl) != null && !(d is ComboBox))
            {
                itemsControl.ItemContainerGenerator.ItemsChanged += ItemsChanged;
                // Keyed by generator because the sender of ItemsChanged is the generator, not the
                // control; if the value is set a second time on the same control, Add throws
                // because the generator is already a key.
                _itemsControls.Add(itemsControl.ItemContainerGenerator, itemsControl);

                // ItemsSource has no change event of its own, so a property descriptor supplies
                // value-change notifications.
                DependencyPropertyDescriptor itemsSourcePropertyDescriptor =
                    DependencyPropertyDescriptor.FromProperty(ItemsControl.ItemsSourceProperty, itemsControl.GetType());

                itemsSourcePropertyDescriptor.AddValueChanged(itemsControl, ItemsSourceChanged);
            }
        }

        #region Helpers

        private static void ControlGotKeyboardFocus(object sender, RoutedEventArgs e)
        {
            Control control = (Control)sender;

            // Focus always hides the watermark, even when the control is empty, so it never
            // overlaps typing.
            HideWatermark(control);
        }

        private static void ControlLoaded(object sender, RoutedEventArgs e)
        {
            Control control = (Control)sender;

            if (IsEmpty(control))
                ShowWatermark(control);
        }

        private static void TextBoxBaseTextChanged(object sender, RoutedEventArgs e)
        {
            var control = sender as TextBoxBase;

            // Each change that leaves the box empty adds another adorner; the next non-empty text
            // removes all of them at once through HideWatermark.
            if (IsEmpty(control))
                ShowWatermark(control);
            else
                HideWatermark(control);
        }

        private static void PasswordBoxPasswordChanged(object sender, RoutedEventArgs e)
        {
            var control = sender as PasswordBox;

            if (IsEmpty(control))
                ShowWatermark(control);
            else
                HideWatermark(control);
        }

        private static void ItemsSourceChanged(object sender, EventArgs e)
        {
            ItemsControl itemsControl = (ItemsControl)sender;

            // With a source set, emptiness comes from Items.Count: an empty list shows the
            // watermark, and a list of three items hides it.
            if (itemsControl.ItemsSource != null)
            {
                if (IsEmpty(itemsControl))
                    ShowWatermark(itemsControl);
                else
                    HideWatermark(itemsControl);

                return;
            }

            // A null ItemsSource always shows the watermark, without checking Items.
            ShowWatermark(itemsControl);
        }

        private static void ItemsChanged(object sender, ItemsChangedEventArgs e)
        {
            ItemsControl itemsControl;

            // Notifications from generators not registered by OnWatermarkChanged are ignored.
            if (!_itemsControls.TryGetValue(sender, out itemsControl))
                return;

            if (IsEmpty(itemsControl))
            {
                ShowWatermark(itemsControl);
                return;
            }

            HideWatermark(itemsControl);
        }

        private static void HideWatermark(UIElement element)
        {
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(element);

            // GetAdornerLayer returns null when no adorner layer exists above the element, for
            // example before it is in a visual tree; nothing is hidden in that case.
            if (layer == null)
                return;

            var adorners = layer.GetAdorners(element);

            if (adorners == null)
                return;

            for (int i = 0; i < adorners.Length; i++)
            {
                Adorner adorner = adorners[i];

                // Only watermark adorners are removed; any other adorners on the element stay.
                if (adorner is WatermarkAdorner)
                {
                    adorner.Visibility = Visibility.Hidden;
                    layer.Remove(adorner);
                }
            }
        }

        private static void ShowWatermark(Control control)
        {
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(control);

            if (layer == null)
                return;

            // The adorner takes the current Watermark value, so a later change of the value
            // appears only on the next show.
            layer.Add(new WatermarkAdorner(control, GetWatermark(control)));
        }

        private static bool IsEmpty(Control control)
        {
            // ComboBox is tested before ItemsControl because it is one. Its emptiness depends on
            // Text, not on its item count, so a ComboBox with items but empty Text counts as
            // empty.
            ComboBox comboBox = control as ComboBox;
            if (comboBox != null)
                return comboBox.Text == string.Empty;

            TextBoxBase textBoxBase = control as TextBoxBase;
            if (textBoxBase != null)
            {
                TextBox textBox = control as TextBox;
                if (textBox != null)
                    return textBox.Text == string.Empty;

                // Text-box types other than TextBox, such as RichTextBox, are never considered
                // empty.
                return false;
            }

            PasswordBox passwordBox = control as PasswordBox;
            if (passwordBox != null)
                return passwordBox.Password == string.Empty;

            ItemsControl itemsControl = control as ItemsControl;
            if (itemsControl != null)
                return itemsControl.Items.Count == 0;

            // Any other control type counts as non-empty, so a watermark is never shown for it.
            return false;
        }

        #endregion
    }
}
