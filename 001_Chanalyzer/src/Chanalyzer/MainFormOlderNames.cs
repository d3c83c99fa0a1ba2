using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using RalnoVan.Controller;
using RalnoVan.Helper;
using RalnoVan.Infrastructure.Models;
using RalnoVan.Interface;
using RalnoVan.Provisioning.Models;
using RalnoVan.SweepDeviceBase.Models;
using RalnoVan.SweepDeviceBase.Services;
using RalnoVan.View;

// In the global namespace, beside LicenseMenuItemController, so that every file of the program sees them.
/// <summary>
/// The older names the main form reads the sign-in service and event payloads by. Each only reads
/// what the service or payload holds; no decision is made here.
/// </summary>
internal static class MainFormOlderNames
{
    extension(IChanalyzerAuthenticationService service)
    {
        public RalnoVan.LicenseModule.Models.License License => service.ItsLicense;

        public User User => service.ItsUser;

        public User CurrentUser => service.ItsUser;

        /// <summary>The account the licence menu is labelled from (the licence menu takes a user here).</summary>
        public User LicenseModel => service.ItsUser;

        /// <summary>The signed-in user's token, null when nobody is signed in.</summary>
        public string AccessToken => string.IsNullOrEmpty(service.ItsUser?.ItsToken) ? null : service.ItsUser.ItsToken;
    }

    extension(User user)
    {
        /// <summary>Whether the user holds a sign-in token (the user's own authenticated flag).</summary>
        public bool IsValid => user.ItsAuthenticatedFlag;

        /// <summary>The licence menu's label for a signed-in user: the selected team and the e-mail.</summary>
        public string FormatCompanyAndNameForLabel() => JoinLabel(user.ItsSelectedTeam?.ItsName, user.ItsEmail);
    }

    extension(RalnoVan.LicenseModule.Models.License license)
    {
        /// <summary>The licence menu's label for a licence: the registered company and user name.</summary>
        public string FormatCompanyAndNameForLabel() =>
            JoinLabel(license.ItsProductDetails?.ItsUserCompanyName, license.ItsProductDetails?.ItsUserName);
    }

    private static string JoinLabel(string company, string name)
    {
        return string.Join(" - ", new[] { company, name }.Where(part => !string.IsNullOrWhiteSpace(part)));
    }

    extension<T>(SingleEventArgs<T> args)
    {
        public T Value => args.ItsValue;
    }

    extension(ToggledTab tab)
    {
        public int Index => tab.ItsTabIndex;

        public TabPage TabPage => tab.ItsTabPage;
    }

    extension(KeyboardShortcutProcessor processor)
    {
        /// <summary>Whether the processor handled the key.</summary>
        public bool ProcessKeyboardShortcut(Keys keyData) => processor.ProcessKeyData(keyData);
    }

    extension(SweepDeviceSessionSplitService service)
    {
        /// <summary>
        /// Sets the automatic split trigger (off unless <paramref name="enable"/>) from times in seconds,
        /// as the main form reckons them; the service's timer counts milliseconds.
        /// </summary>
        public void Handle(bool enable, int secondsToFirstSplit, int secondsInterval) =>
            service.RegisterAutoSplitTrigger(enable, secondsToFirstSplit * 1000, secondsInterval * 1000);
    }

    extension(SessionManagerController controller)
    {
        public int SessionCount => controller.ItsSessionCount;

        public SweepDeviceSessionInfo SelectedSessionInfo => controller.ItsSessionInfo;
    }

    extension(SessionNameBar bar)
    {
        /// <summary>Shows the session's name on the bar now.</summary>
        public void TextNow(string sessionName) => bar.ItsSessionName = sessionName;
    }

    extension(SaveFileCloseDialog dialog)
    {
        /// <summary>The button the user left the dialog by: 0 cancel, 1 save, other close without saving.</summary>
        public int SaveClicked => dialog.ButtonClicked;

        /// <summary>Whether the user wants the dialog again on the next close.</summary>
        public bool AskOnClose => dialog.PromptSetting;
    }

    extension(DataStoreActionForm form)
    {
        public void ShowMessage(string message, Form parent, Image icon) => form.Show(message, parent, icon);
    }

    extension(OutlineController controller)
    {
        /// <summary>Whether enough sweeps are held to draw the outline.</summary>
        public bool IsAvailable => controller.ItsHasEnoughDataFlag;

        /// <summary>Works the outline out again from the sweeps held now.</summary>
        public void Refresh() => controller.CalculateOutlines();
    }

    extension(InterfererIdentifierCollectionController controller)
    {
        /// <summary>Builds the interferer identifier blocks again from the identifiers held now.</summary>
        public void Refresh() => controller.RebuildInterfererIdentifiers();
    }
}
