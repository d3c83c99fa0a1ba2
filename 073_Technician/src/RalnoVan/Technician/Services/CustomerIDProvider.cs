/*
 * Holds a customer ID tied to the network that was selected when the ID was set. UpdateID stores
 * the ID together with that network's masked identifier, and GetID returns an empty string once a
 * different network is selected.
 */
using RalnoVan.Technician.Interfaces;
using RalnoVan.WiFi.Interfaces;
using System;
using System.ComponentModel.Composition;
using System.Linq;

namespace RalnoVan.Technician.Services
{
  [Export(typeof(ICustomerIDProvider))]
  [Export(typeof(CustomerIDProvider))]
  public class CustomerIDProvider : ICustomerIDProvider
  {
    private readonly INetworkDataProvider mItsNetworkDataProvider;

    private string mItsOriginalBssid;
    private string mItsId;

    [ImportingConstructor]
    public CustomerIDProvider(INetworkDataProvider networkDataProvider)
    {
      mItsNetworkDataProvider = networkDataProvider;
    }


    public void UpdateID(string newID)
    {
      mItsId = newID;
      mItsOriginalBssid = getCurrentBSSID();
    }

    public string GetID()
    {
      // If no network was selected when UpdateID ran, the stored identifier is empty, and the ID
      // is returned whatever network is selected later.
      if (!string.IsNullOrWhiteSpace(mItsOriginalBssid)
          && !mItsOriginalBssid.Equals(getCurrentBSSID()))
      {
        return string.Empty;
      }

      return mItsId ?? string.Empty;
    }

    private string getCurrentBSSID()
    {
      var currentNetworkGroup = mItsNetworkDataProvider.ItsSelectedGroup;
      if (currentNetworkGroup != null && currentNetworkGroup.ItsMembers.Any())
      {
        return currentNetworkGroup.ItsMaskedIdentifier;
      }

      return string.Empty;
    }
  }
}
