using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;
using System.Windows.Media.Animation;
using RalnoVan.Inssider.Windows.ViewModels;

namespace RalnoVan.Inssider.Windows.Views
{
    /// <summary>
    /// Interaction logic for ToastView.xaml
    /// </summary>
    [Export]
    public partial class ToastView
    {
        ToastViewModel viewModel;

        [Import]
        public ToastViewModel ViewModel
        {
            get { return viewModel; }
            set
            {
                viewModel = value;
                DataContext = value;
            }
        }

        public ToastView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handles the RequestNavigate event of the Hyperlink
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Starts the link's absolute address as a new process with "Toast" as its argument,
            // which leaves the app instead of navigating inside it.
            Process.Start(e.Uri.AbsoluteUri, "Toast");
        }

        /// <summary>
        /// Dismisses the toast once the fade-out transition has finished
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Storyboard_Completed(object sender, EventArgs e)
        {
            // Dismissal waits for the fade to end, so the toast stays on screen for the full seven
            // seconds.
            ViewModel.ItsDismissToastCommand.Execute(null);
        }

        /// <summary>
        /// Preps view for fade transistions
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only the change to visible starts a fade; hiding the border starts nothing.
            if ((bool)e.NewValue)
            {
                FadeOut();
            }
        }
        
        /// <summary>
        /// Fades the view out.
        /// </summary>
        private void FadeOut()
        {
            // Holds at full opacity for 5 seconds, then fades to 0 over 2, finishing 7 seconds
            // after the border turns visible.
            var fadeInAnimation = new DoubleAnimation
                                      {
                                          From = 1,
                                          To = 0,
                                          IsCumulative = false,
                                          Duration = TimeSpan.FromSeconds(2.0),
                                          BeginTime = TimeSpan.FromSeconds(5.0),
                                          FillBehavior = FillBehavior.Stop
                                      };
            var storyboard = new Storyboard();
            storyboard.Children.Add(fadeInAnimation);
            Storyboard.SetTarget(fadeInAnimation, ToastViewBorder);
            Storyboard.SetTargetProperty(fadeInAnimation, new PropertyPath(OpacityProperty));
            // A new storyboard and handler are made each time the border becomes visible, so every
            // showing dismisses once.
            storyboard.Completed += Storyboard_Completed;
            storyboard.Begin(this);
        }
    }
}
