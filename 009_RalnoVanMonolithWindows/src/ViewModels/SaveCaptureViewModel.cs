/*
 * Declares the save-capture view model's state: file name, path and capture directory, an error
 * message with its visibility flag, settings, events, the recent capture file provider, and save
 * and discard commands taking the owning Window.
 */
using System.ComponentModel.Composition;
using System.Windows;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider;
using RalnoVan.Inssider.Interfaces;

namespace RalnoVan.Monolith.Windows.ViewModels
{
	[Export]
	public class SaveCaptureViewModel : NotificationObject
	{
		private string _fileName;
		private string _errorMessage;
		private string _filePath;
		private bool _showErrorFlag;
		private IAppSettingsAccessor _appSettingsAccessor;
		private IEventAggregator _eventAggregator;
		private readonly IRecentCaptureFileProvider _recentCaptureFileProvider;
		private string _captureDirectory;
		private DelegateCommand<Window> _saveFileCommand;
		private DelegateCommand<Window> _discardCommand;

		/// <summary>
		/// Plain auto-properties raise no change notification and store apart from _fileName,
		/// _showErrorFlag and _errorMessage.
		/// </summary>
		public string ItsFileName { get; set; }

		public bool ItsShowErrorFlag { get; set; }

		public string ItsErrorMessage { get; set; }

		public DelegateCommand<Window> ItsSaveFileCommand { get; protected set; }

		public DelegateCommand<Window> ItsDiscardCommand { get; protected set; }
	}
}
