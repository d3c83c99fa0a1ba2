/*
 * Hosts the 2, 5 and 6 GHz waterfall and channel-airtime panels and lets each panel be copied to
 * the clipboard. The constructor wires six clipboard buttons to handlers, and each handler passes
 * one named grid to Utils.CopyToClipboard. MEF fills the seven imported view models only after
 * construction, so OnImportsSatisfied, not the constructor, sets the page's DataContext and the
 * DataContext of each panel.
 */
using RalnoVan.NetworksPresenter.Windows.ViewModels;
using System.Windows.Controls;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure;
using RalnoVan.NetworksPresenter.Windows.Helpers;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
    /// <summary>
    /// Interaction logic for ChannelsPageWaterfallView.xaml
    /// </summary>
    [Export]
    public partial class ChannelsPageWaterfallView : UserControl, IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// MEF sets this field and the six below after the constructor returns, so they are still
        /// null inside the constructor.
        /// </summary>
        [Import]
        ChannelsPageWaterfallViewModel channelsPageWaterfallViewModel;
        [Import]
        TwoGhzWaterfallViewModel       twoGhzWaterfallViewModel;
        [Import]
        FiveGhzWaterfallViewModel      fiveGhzWaterfallViewModel;
        [Import]
        SixGhzWaterfallViewModel       sixGhzWaterfallViewModel;
        [Import]
        TwoGhzChannelAirtimeViewModel  twoGhzChannelAirtimeViewModel;
        [Import]
        FiveGhzChannelAirtimeViewModel fiveGhzChannelAirtimeViewModel;
        [Import]
        SixGhzChannelAirtimeViewModel  sixGhzChannelAirtimeViewModel;

        // Constructors

        public ChannelsPageWaterfallView()
        {
            InitializeComponent();

            // Each button gets its own command wrapping a parameterless handler; the named buttons
            // exist only once InitializeComponent has loaded the XAML.
            TwoGHzWaterfallClipboardButton .Command = new DelegateCommand(TwoGHzWaterfall_Click);
            TwoGHzAirtimeClipboardButton   .Command = new DelegateCommand(TwoGHzAirTime_Click);
            FiveGHzWaterfallClipboardButton.Command = new DelegateCommand(FiveGHzWaterfall_Click);
            FiveGHzAirtimeClipboardButton  .Command = new DelegateCommand(FiveGHzAirTime_Click);
            SixGHzWaterfallClipboardButton .Command = new DelegateCommand(SixGHzWaterfall_Click);
            SixGHzAirtimeClipboardButton   .Command = new DelegateCommand(SixGHzAirTime_Click);
        }

        /// <summary>
        /// Copies the 6 GHz waterfall grid; the other five handlers differ only in which grid they
        /// pass.
        /// </summary>
        void SixGHzWaterfall_Click()
        {
            Utils.CopyToClipboard(sixGhzWaterfallGrid);
        }

        void TwoGHzWaterfall_Click()
        {
            Utils.CopyToClipboard(twoGhzWaterfallGrid);
        }

        void FiveGHzWaterfall_Click()
        {
            Utils.CopyToClipboard(fiveGhzWaterfallGrid);
        }

        void SixGHzAirTime_Click()
        {
            Utils.CopyToClipboard(sixGhzAirtimeGrid);
            
        }

        void FiveGHzAirTime_Click()
        {
            Utils.CopyToClipboard(fiveGhzAirtimeGrid);
        }

        void TwoGHzAirTime_Click()
        {
            Utils.CopyToClipboard(twoGhzAirtimeGrid);
        }

        public void OnImportsSatisfied()
        {
            // The page takes the page-level view model, while each child panel gets its own
            // band-specific model, so its bindings resolve against that model rather than the
            // inherited page context.
            DataContext = channelsPageWaterfallViewModel;
            twoGhzWaterfallView.DataContext = twoGhzWaterfallViewModel;
            fiveGhzWaterfallView.DataContext = fiveGhzWaterfallViewModel;
            sixGhzWaterfallView.DataContext = sixGhzWaterfallViewModel;
            twoGhzAirtimeView.DataContext = twoGhzChannelAirtimeViewModel;
            fiveGhzAirtimeView.DataContext = fiveGhzChannelAirtimeViewModel;
            sixGhzAirtimeView.DataContext = sixGhzChannelAirtimeViewModel;
        }
    }
}
