using System.Windows.Forms;
using Chanalyzer.Infrastructure;
using RalnoVan.View;

// The coordinator's holders whose action its callers show (PLAN.md "Hidden strings and holders"):
// the capture and report menu items show a message (its text and caption are opaque keys); the
// analysis menu item opens the customer-feedback dialog, which syncs the opt-in choice.

/// <summary>A text of the form's resources (an opaque key).</summary>
internal static class InstanceHolder085 { public static string dyj(FormResourceLookup resources) { return resources.GetString(nameof(InstanceHolder085)); } }

/// <summary>Shows a message with its caption.</summary>
internal static class InstanceHolder086 { public static void dyl(string text, string caption) { MessageBox.Show(text, caption); } }

/// <summary>The customer-feedback (data collection opt-in) dialog.</summary>
internal static class InstanceHolder096 { public static CustomerFeedbackDialog dzf() { return new CustomerFeedbackDialog(); } }

/// <summary>Shows the dialog over the opt-in state it syncs.</summary>
internal static class InstanceHolder097 { public static void dzh(CustomerFeedbackDialog dialog, OptInStateSynchronizer synchronizer) { dialog.ShowDialog(synchronizer); } }
