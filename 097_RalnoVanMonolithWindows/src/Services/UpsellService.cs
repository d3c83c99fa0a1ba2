/*
 * Holds the parts of an upgrade prompt, namely intro text, two example names and a button label,
 * together with the event aggregator, user and settings it works with; it is IDisposable.
 */
using System;
using System.ComponentModel.Composition;
using System.Timers;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Models;
using RalnoVan.Network;
using RalnoVan.NetworksPresenter.Windows.Events;
using RalnoVan.Provisioning.Models;
using RalnoVan.Provisioning.Services;

namespace RalnoVan.Monolith.Windows.Services
{
	[Export]
	public partial class UpsellService : IDisposable
	{
		/// <summary>
		/// The text ends in a space, so an appended example name follows it directly.
		/// </summary>
		private const string UPSELL_INTRO = "Your radios have names! Upgrade to RalnoVan Plus so you don't have to memorize their MAC addresses. Some of the names we see are ";

		private readonly string _upsellKnownBssidExample1;

		private readonly string _upsellKnownBssidExample2;

		private const string BUTTON_TEXT = "Upgrade Now";

		private IEventAggregator _events;

		private User _user;

		private IAppSettingsAccessor _appSettings;
	}

}
