using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace RalnoVan.Monolith.Windows.ViewModels
{
    public partial class AppStateViewModel
    {
        /// <summary>
        /// Ends the view model's event subscriptions and stops its timers.
        /// </summary>
        public void Dispose()
        {
            _appStateNotificationToken?.Dispose();
            _scanningStateHandlerToken?.Dispose();
            _primaryUpdateAvailableHandlerToken?.Dispose();
            _appStateNotificationToken = _scanningStateHandlerToken = _primaryUpdateAvailableHandlerToken = null;

            _blinkingTextTimer?.Dispose();
            _progressBarTimer?.Dispose();
            _blinkingTextTimer = _progressBarTimer = null;
        }

        /// <summary>
        /// Stores a changed value and tells the view; an unchanged value raises nothing.
        /// </summary>
        private bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;

            field = value;
            RaisePropertyChanged(propertyName);
            return true;
        }
    }
}
