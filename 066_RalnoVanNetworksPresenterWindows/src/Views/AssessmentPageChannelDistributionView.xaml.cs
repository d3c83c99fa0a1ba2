/*
 * WPF user control code-behind, exported through MEF so a composition container can supply
 * instances.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace RalnoVan.NetworksPresenter.Windows.Views;

/// <summary>
/// Interaction logic for AssessmentPageChannelDistributionView.xaml
/// </summary>
[Export]
public partial class AssessmentPageChannelDistributionView : UserControl
{
    public AssessmentPageChannelDistributionView()
    {
        // Loads the XAML markup; named elements stay null until this runs.
        InitializeComponent();
    }
}
