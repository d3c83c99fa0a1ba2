/*
 * Turns a Source value into a localization key and exposes the looked-up text through Result. A
 * change to Source or KeyPrefix runs UpdateResult, which builds the key and hands it to a private
 * LocExtension. The constructor binds that extension to Result, so the localized string ends up
 * there.
 */
using System;
using System.ComponentModel;
using System.Windows;

using WPFLocalizeExtension.Extensions;

namespace RalnoVan.Infrastructure.Windows.Converters
{
	public class KeyLocProxy: FrameworkElement
	{
		public static DependencyProperty SourceProperty =
			  DependencyProperty.Register(
				    nameof(Source),
				    typeof(object),
				    typeof(KeyLocProxy),
				    new PropertyMetadata(UpdateResult));

		public static DependencyProperty KeyPrefixProperty =
			  DependencyProperty.Register(
				    nameof(KeyPrefix),
				    typeof(string),
				    typeof(KeyLocProxy),
				    new PropertyMetadata("", UpdateResult));

		/// <summary>
		/// Read-only registration, so only code holding this key can set Result. It starts as an
		/// empty string.
		/// </summary>
		public static DependencyPropertyKey ResultProperty =
			  DependencyProperty.RegisterReadOnly(
				    nameof(Result),
				    typeof(string),
				    typeof(KeyLocProxy),
				    new PropertyMetadata(""));

		[Category("Common")]
		public object Source
		{
			get { return GetValue(SourceProperty); }
			set { SetValue(SourceProperty, value); }
		}

		[Category("Common")]
		public string KeyPrefix
		{
			get { return (string) GetValue(KeyPrefixProperty); }
			set { SetValue(KeyPrefixProperty, value); }
		}

		[Category("Common")]
		public string Result
		{
			get
			{
				// Result holds null only when it has been set to null, since its default is an
				// empty string. In that case the raw Source text is shown.
				string result = (string) GetValue(ResultProperty.DependencyProperty);
				if (result == null)
				{
					result = Source.ToString();
				}
				return result;
			}
			set { SetValue(ResultProperty, value); }
		}

		public KeyLocProxy()
		{
			_itsLocExtension = new LocExtension();
			// Binding must happen before any key is set, so each key change updates Result.
			_itsLocExtension.SetBinding(this, GetType().GetProperty(nameof(Result)));
		}

		private static void UpdateResult(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			KeyLocProxy klp = d as KeyLocProxy;
			if (klp != null)
			{
				object source = klp.Source;
				// A null Source leaves the previous key in place.
				if (source != null)
				{
					string key = source.ToString();

					// Keys already starting with "Key_" are used as they are; any other key has
					// the KeyPrefix put in front of it.
					klp._itsLocExtension.Key = key.StartsWith("Key_") ? key : $"{klp.KeyPrefix}{key}";
				}
			}
		}

		private readonly LocExtension _itsLocExtension;
	}
}
