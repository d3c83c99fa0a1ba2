using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Models;
using RalnoVan.Monolith.Windows.Events;

namespace RalnoVan.Monolith.Windows.ViewModels
{
 /// <summary>
 /// Screen model for the post-recording prompt: the Save command moves the capture from the
 /// settings directory to a path picked in a dialog, and the Discard command deletes it.
 /// </summary>
 [Export]
    public class SaveCaptureViewModel : NotificationObject
    {
       #region Fields
        private string ItsDefaultPath;
        private string itsFileName;
        private string ItsCurrentFileFullPath;
        private bool itsShowErrorFlag;
        private IAppSettingsAccessor ItsSettingsAccessor;
        private readonly IEventAggregator ItsEventAggregator;
        private readonly IRecentCaptureFileProvider ItsRecentFileProvider;
        private string itsErrorMessage;
        private bool itsDontAskAgainFlag;
        private DelegateCommand<Window> itsSaveFileCommand;
       private DelegateCommand<Window> itsDiscardCommand;
       #endregion

       #region Properties
       public string ItsFileName
       {
           get { return itsFileName; }
           set
           {
               itsFileName = value;
               // A new file name hides any error left from an earlier save attempt.
               ClearError();
               RaisePropertyChanged(() => ItsFileName);
           }
       }

       public bool ItsShowErrorFlag
       {
           get { return itsShowErrorFlag; }
           set
           {
               itsShowErrorFlag = value;
               RaisePropertyChanged(() => ItsShowErrorFlag);
           }
       }

       public string ItsErrorMessage
       {
           get { return this.itsErrorMessage; }
           set
           {
               this.itsErrorMessage = value;
               RaisePropertyChanged(() => ItsErrorMessage);
           }
       }

       public bool ItsDontAskAgainFlag
       {
           get { return this.itsDontAskAgainFlag; }
           set
           {
               this.itsDontAskAgainFlag = value;
               RaisePropertyChanged(() => ItsDontAskAgainFlag);
           }
       }

        public DelegateCommand<Window> ItsSaveFileCommand
        {
            get { return itsSaveFileCommand; }
            protected set { this.itsSaveFileCommand = value; }
        }

        public DelegateCommand<Window> ItsDiscardCommand
        {
            get { return this.itsDiscardCommand; }
            protected set { this.itsDiscardCommand = value; }
        }
       #endregion Properties

       /// <summary>Constuctor</summary>
       /// <param name="recentCaptureFileProvider">Singleton provider that gets updated with the file path once its saved</param>
       [ImportingConstructor]
        public SaveCaptureViewModel(IEventAggregator eventAggregator, IAppSettingsAccessor settingsAccessor, IRecentCaptureFileProvider recentCaptureFileProvider)
        {
            this.ItsEventAggregator = eventAggregator;
            this.ItsSettingsAccessor = settingsAccessor;
            this.ItsRecentFileProvider = recentCaptureFileProvider;
            this.InitializeCommands();
        }

        private void InitializeCommands()
        {
            this.ItsShowErrorFlag = false;
            this.ItsErrorMessage = string.Empty;
            this.ItsSaveFileCommand = new DelegateCommand<Window>(this.SaveCaptureFile);
            this.ItsDiscardCommand = new DelegateCommand<Window>(this.DiscardCaptureFile);
        }

        /// <summary>Clears the error state</summary>
        private void ClearError()
        {
            this.ItsShowErrorFlag = false;
            this.ItsErrorMessage = string.Empty;
        }

        /// <summary>Save command</summary>
        /// <param name="prWindow">Window that will be closed</param>
        private void SaveCaptureFile(Window prWindow)
        {
            // don't ask to save this capture again was clicked, so store that in the settings
            if (this.ItsDontAskAgainFlag)
            {
                this.ItsSettingsAccessor.WriteDefaultSetting("DontSaveAskAgain", false);
            }

            // get file directory from settings
            this.ItsDefaultPath = this.ItsSettingsAccessor.ReadDefaultSetting<string>(ViewConstants.ITS_SETTING_KEY_DIRECTORY_CAPTURE_FILE);

            // Set the current path
            this.ItsCurrentFileFullPath = Path.Combine(this.ItsDefaultPath, this.ItsFileName);

            // show the save file dialog
            var Filter = TextResources.ITS_LOCALIZE_VS_FILTER;
            var itsNewFileSelectedPath = string.Empty;

            // Create the dialog that the user will use to get a new file path
            var saveFileDialog = new SaveFileDialog()
            {
                InitialDirectory = this.ItsDefaultPath,
                FileName = this.ItsFileName,
                Filter = Filter
            };

            // the user canceled the dialog
            if (saveFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            itsNewFileSelectedPath = saveFileDialog.FileName;

            // The user chose a new location, so the file should be moved to what they chose.
            if (this.ItsCurrentFileFullPath != itsNewFileSelectedPath)
            {
                // The dialog only returns OK with a non-empty name, so this branch guards a case
                // the dialog should not produce.
                if (!string.IsNullOrEmpty(itsNewFileSelectedPath))
                {
                    // Check to see if a file already exists at the chosen location.  If so, error.
                    if (File.Exists(itsNewFileSelectedPath))
                    {
                        this.ItsShowErrorFlag = true;
                        this.ItsErrorMessage = string.Format(TextResources.ITS_LOCALIZE_VS_ERROR_FORMAT, itsNewFileSelectedPath);
                    }
                    else
                    {
                        try
                        {
                            // File.Move never overwrites, so the File.Exists check above reports
                            // an existing target instead of letting this throw; any other failure,
                            // such as a missing source, lands in the catch.
                            File.Move(this.ItsCurrentFileFullPath, itsNewFileSelectedPath);
                            this.ItsRecentFileProvider.UpdateRecentFilesCollection(this.ItsCurrentFileFullPath);
                            // Both the old and the new path go to the provider, the new one last,
                            // so the recent list hears of the location the file left and the one
                            // it now has.
                            this.ItsRecentFileProvider.UpdateRecentFilesCollection(itsNewFileSelectedPath);

                            // Get the new default path
                            this.ItsDefaultPath = Path.GetDirectoryName(itsNewFileSelectedPath);
                            this.ItsCurrentFileFullPath = itsNewFileSelectedPath;
                            BannerDetails banner = new BannerDetails(TextResources.ITS_LOCALIZE_VS_SUCCESS, TextResources.ITS_LOCALIZE_WIDE_FILE_SAVED, new BannerPriority(2), true, false) { ItsButtonMessage = TextResources.ITS_LOCALIZE_TM_OPEN_NOW, ItsButtonAction = this.OpenTonicPcap };
                            this.ItsEventAggregator.GetEvent<ShowBannerRequestEvent>().Publish(banner);

                        }
                        catch (Exception ex)
                        {
                            this.ItsShowErrorFlag = true;
                            Trace.TraceError(ViewConstants.ITS_PCAP_SAVE_MOVE, this.ItsFileName, ex.Message);
                            this.ItsErrorMessage = string.Format(TextResources.ITS_LOCALIZE_VS_ERROR_FORMAT, itsNewFileSelectedPath);
                            // Returning here skips hiding the window, so the error stays visible
                            // and the user can pick another path.
                            return;
                        }

                        prWindow.Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    this.ItsShowErrorFlag = true;
                    this.ItsErrorMessage = string.Format(TextResources.ITS_LOCALIZE_VS_ERROR_FORMAT, itsNewFileSelectedPath);
                }
            }
            // The user chose the current location, so the file is already where it should be.
            else
            {
                // An unchanged path needs no move, so the window is simply hidden with no banner
                // or recent-file update.
                prWindow.Visibility = Visibility.Hidden;
            }
        }

        private void OpenTonicPcap()
        {
            // Publishes the saved file: after a successful move ItsCurrentFileFullPath is the
            // chosen file.
            this.ItsEventAggregator.GetEvent<OpenPcapFileRequestEvent>().Publish(this.ItsCurrentFileFullPath);
        }

        /// <summary>Discard command; removes the current capture file</summary>
        /// <param name="prWindow">Window that will be closed</param>
        private void DiscardCaptureFile(Window prWindow)
        {

            // don't ask to save this capture again was clicked, so store that in the settings
            if (this.ItsDontAskAgainFlag)
            {
                this.ItsSettingsAccessor.WriteDefaultSetting(ViewConstants.SETTING_SAVE_DONT_ASK_AGAIN, false);
            }
            // If the user clicked "Discard" delete the current capture file
            this.DeleteCurrentFile();
            prWindow.Visibility = Visibility.Hidden;
        }

        /// <summary>deletes default/temp file; occurs if user doesn't save file</summary>
        public void DeleteCurrentFile()
        {
            // make sure our file name is not empty
            if (!string.IsNullOrEmpty(this.itsFileName))
            {
                try
                {
                    // get the final directory of the default file path
                    this.ItsDefaultPath = this.ItsSettingsAccessor.ReadDefaultSetting<string>(ViewConstants.ITS_SETTING_KEY_DIRECTORY_CAPTURE_FILE);

                    // Set the current path
                    this.ItsCurrentFileFullPath = Path.Combine(this.ItsDefaultPath, this.itsFileName);

                    // File.Delete does not throw when the file is already gone, so the provider is
                    // still updated in that case.
                    File.Delete(this.ItsCurrentFileFullPath);

                    // Update the current File Path in the provider
                    this.ItsRecentFileProvider.UpdateRecentFilesCollection(this.ItsCurrentFileFullPath);
                }
                catch (System.Exception ex)
                {
                    // Failures are only traced; the caller gets no signal, and Discard still hides
                    // the window.
                    Trace.TraceError(ViewConstants.ITS_PCAP_SAVE_DELETE, this.itsFileName, ex.Message);
                }
            }
        }
    }
}
