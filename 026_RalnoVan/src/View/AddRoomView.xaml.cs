using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Input;
using RalnoVan.Chrome;
using RalnoVan.Diagnostics.IoC;
using RalnoVan.ViewModel;
using Ninject;

namespace RalnoVan.View
{
   /// <summary>
   /// Interaction logic for AddRoomView.xaml
   /// </summary>
   public partial class AddRoomView
   {
      /// <summary>
      /// Each new value triggers OnThemeChanges, which copies the scheme's brushes into the local
      /// resources.
      /// </summary>
      public static readonly DependencyProperty ColorSchemeProperty =
         DependencyProperty.Register("ColorScheme", typeof(AbstractColorScheme), typeof(AddRoomView),
                                     new FrameworkPropertyMetadata(OnThemeChanges));
     
      /// <summary>
      /// Interface for a color scheme. Changes the colors of the controls of the user control to
      /// match the current theme.
      /// </summary>
      public AbstractColorScheme ColorScheme
      {
         get { return (AbstractColorScheme)GetValue(ColorSchemeProperty); }
         set { SetValue(ColorSchemeProperty, value); }
      }

      /// <summary>
      /// Sets the snapshot view model as the data context.
      /// </summary>
      public SnapshotViewModel ItsViewModel
      {
         set { DataContext = value; }
      }

      /// <summary>
      /// Default constructor. Resolves the snapshot view model.
      /// </summary>
      public AddRoomView()
      {
         InitializeComponent();
         ItsViewModel = DependencyInjection.Instance.ItsKernel.Get<SnapshotViewModel>();
      }

      /// <summary>
      /// Only AddRoomView registers this callback, so the cast always matches.
      /// </summary>
      private static void OnThemeChanges(DependencyObject d, DependencyPropertyChangedEventArgs e)
      {
         ((AddRoomView)d).XamlForegroundTheme_Changed();
      }

      /// <summary>
      /// Changes the colors of controls of the user control and object's style to match the current
      /// theme.
      /// </summary>
      private void XamlForegroundTheme_Changed()
      {
         // Setting these keys replaces the local resources, so elements that bind to them
         // dynamically pick up the new colours. ColorScheme must not be null at this point.
         Resources["widgetBackground"]       = ColorScheme.ItsBackgroundBrush;
         Resources["toolTipForeground"]      = ColorScheme.ItsForegroundBrush;
      }

      private void textBox_KeyDown(object sender, KeyEventArgs e)
      {
         // Enter only acts while the add button is enabled, so the key cannot add a room when the
         // button would refuse it.
         if (AddRoomButton.IsEnabled && e.Key == Key.Return)
         {
            // simply calling ButtonMouseDown or ButtonMouseUp or ButtonClick made it so the button
            // appeared not be clicked only at certain moments, meaning it was simulating a press then not
            // releasing, so we do this
            var button         = new ButtonAutomationPeer(AddRoomButton);
            // Invoking through the automation peer runs the button's normal click path once, with
            // no leftover pressed state.
            var buttonInvokePattern            
                               = button.GetPattern(PatternInterface.Invoke) as IInvokeProvider;
            buttonInvokePattern.Invoke();
         }
      }
   }
}
