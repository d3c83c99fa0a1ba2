/*
 * An ObservableCollection that can stop raising CollectionChanged for a while, so a batch of edits
 * ends in one Reset notification instead of one event per change.
 */
namespace RalnoVan.NetworksPresenter.Windows.Models
{
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;

    public class NotificationSupressedObservableCollection<T> : ObservableCollection<T>
    {
        private bool _ItsSupressNotificationFlag;

        public bool ItsSupressNotificationFlag
        {
            get
            {
                return _ItsSupressNotificationFlag;
            }

            // Every assignment of false raises a Reset, even when the flag was already false.
            set
            {
                this._ItsSupressNotificationFlag = value;
                if (this._ItsSupressNotificationFlag == false)
                {
                    this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                }
            }
        }

        /// <summary>
        /// While the flag is set, change events are dropped rather than queued.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (this._ItsSupressNotificationFlag)
                return;
            base.OnCollectionChanged(e);
        }

    }
}
