using System.ComponentModel.Composition;
using System.Configuration;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.InssiderPro.Properties;

namespace RalnoVan.InssiderPro
{
	using Settings = RalnoVan.InssiderPro.Properties.Settings;

	public partial class ProSettingsAccessor
	{
		/// <summary>
		/// The settings of this edition live in its own Settings; the program's information is not read
		/// for them.
		/// </summary>
		[ImportingConstructor]
		public ProSettingsAccessor(IEventAggregator eventAggregator, ApplicationInformationBase appInfo)
			: base(eventAggregator)
		{
		}

		/// <summary>
		/// A key the settings do not hold throws SettingsPropertyNotFoundException, which the base turns into
		/// the type's default.
		/// </summary>
		protected override object GetValue(string key)
		{
			return Settings.Default[key];
		}

		protected override void PutValue<T>(T value, string key)
		{
			Settings.Default[key] = value;
		}

		protected override void Save()
		{
			Settings.Default.Save();
		}
	}
}
