/*
 * Wraps one BSSID details object as a MEF-exported, bindable view model with three flags whose
 * setters raise change notifications only when the value differs. The constructor stores the
 * details, then sets the MAC flag from StringEqualityChecker.AreEqual over two values read from
 * them, and clears the other two flags.
 */
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.WiFi.Core.Interfaces;
using System.ComponentModel.Composition;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
  [Export]
  public class BssidViewModel : NotificationObject
  {
    private IBssidDetails itsBssidDetails;
    private bool itsEditAliasFlag;
    private bool itsShowMacFlag;
    private bool itsRnrBssidFlag;

    public IBssidDetails ItsBssidDetails
    {
      get { return this.itsBssidDetails; }
      private set 
      {
        // Comparing through the interface type is reference equality, so only a different instance
        // raises a notification.
        if (value == itsBssidDetails)
        {
          return;
        }

        itsBssidDetails = value;
        RaisePropertyChanged(() => ItsBssidDetails);
      }
    }

    public bool ItsEditAliasFlag
    {
      get { return itsEditAliasFlag; }
      set
      {
        if (value == itsEditAliasFlag)
        {
          return;
        }

        itsEditAliasFlag = value;
        RaisePropertyChanged(() => ItsEditAliasFlag);
      }
    }

    public bool ItsShowMacFlag
    {
      get { return itsShowMacFlag; }
      set
      {
        if (value == itsShowMacFlag)
        {
          return;
        }

        itsShowMacFlag = value;
        RaisePropertyChanged(() => ItsShowMacFlag);
      }
    }

    public bool ItsRnrBssidFlag
    {
      get { return itsRnrBssidFlag; }
      set
      {
        if (value == itsRnrBssidFlag)
        {
          return;
        }

        itsRnrBssidFlag = value;
        RaisePropertyChanged(() => ItsRnrBssidFlag);
      }
    }

    public string ItsMacAddress
    {
      // Computed from the current details on every read; no change notification is raised for this
      // property.
      get { return SingletonHolder045.Format(ClientIdentifierReader.Read(ItsBssidDetails)); }
    }
    public BssidViewModel(IBssidDetails bssidDetails)
    {
      // This must come first, because the next line reads ItsBssidDetails.
      ItsBssidDetails = bssidDetails;
      ItsShowMacFlag = StringEqualityChecker.AreEqual(ClientSsid.GetSsid(ItsBssidDetails), SingletonHolder046.GetValue(ItsBssidDetails));
      ItsRnrBssidFlag = false;
      ItsEditAliasFlag = false;
    }
  } 
}
