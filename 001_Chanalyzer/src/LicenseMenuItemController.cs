#region Using Directives

using System;
using System.Windows;
using System.Windows.Forms;
using RalnoVan.Infrastructure.Events;
using RalnoVan.LicenseModule.Helpers;
using RalnoVan.LicenseModule.Models;
using RalnoVan.Provisioning.Models;
using RalnoVan.View;
using RalnoVan.WiFi.Events;

#endregion

/// <summary>
/// Keeps the license menu item's text in step with the current license.
/// </summary>
internal sealed class LicenseMenuItemController
{
    /// <summary>
    /// The event aggregator.
    /// </summary>
    private readonly IEventAggregator eventAggregator;

    /// <summary>
    /// The Issued To label
    /// </summary>
    private ToolStripMenuItem issuedToLabel;

    /// <summary>Gets the Issued To label
    /// </summary>
    /// <returns>Returns the Issued To toolStripMenuItem.</returns>
    public ToolStripMenuItem GetLicenseMenuItem()
    {
        return this.issuedToLabel;
    }

    /// <summary>Sets the Issued To label to the <c>value</c> passed in.
    /// </summary>
    public void SetLicenseMenuItem(
        ToolStripMenuItem value)
    {
        this.issuedToLabel = value;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LicenseMenuItemController" /> class.
    /// </summary>
    /// <param name="eventAggregator">The event aggregator.</param>
    public LicenseMenuItemController(IEventAggregator eventAggregator)
    {
        this.eventAggregator = eventAggregator;
        // Subscribing in the constructor means the menu item must be set before either license
        // event fires, or ApplyLicense has no item to write to.
        this.HookEvents();
    }

    /// <summary>
    /// Hooks the events.
    /// </summary>
    private void HookEvents()
    {
        // Both events go to the same handler, which casts its argument to License.
        this.eventAggregator.GetEvent<LicenseAvailableEvent>().Subscribe(
            new Action<object>(
            this.LicenseAvailableEvent_SubscribeDelegate));

        // LicenseUpdatedEvent carries a License already, so its cast always succeeds unless the
        // payload is null.
        this.eventAggregator.GetEvent<LicenseUpdatedEvent>().Subscribe(
            new Action<License>(
            this.LicenseAvailableEvent_SubscribeDelegate));
    }

    /// <summary>
    /// Handles the SubscribeDelegate event of the
    /// LicenseAvailableEvent control.
    /// </summary>
    /// <param name="obj">The object.</param>
    private void LicenseAvailableEvent_SubscribeDelegate(object obj)
    {
        try
        {
            // A payload that is not a License throws InvalidCastException, and the catch below
            // drops that event so the label is left as it was.
            License license = (License)obj;
            this.ApplyLicense(license, null);
        }
        catch (System.InvalidCastException)
        {
            // Do not execute if invalid cast
        }
    }

    /// <summary>
    /// Updates the menu bar from license.
    /// </summary>
    /// <param name="license">The license.</param>
    /// <param name="user">The user.</param>
    internal void ApplyLicense(
        License license,
        User user = null)
    {
        // A user, when given, takes precedence over the license for the label text; with no user
        // the license must not be null.
        this.GetLicenseMenuItem().Text = user is null ?
            license.FormatCompanyAndNameForLabel() :
            user.FormatCompanyAndNameForLabel();
    }
}
