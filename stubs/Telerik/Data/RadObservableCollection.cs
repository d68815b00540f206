// Stand-in for Telerik's RadObservableCollection (Telerik.Windows.Data): an observable collection whose
// change notifications can be suspended; on resume one reset is raised if the items changed meanwhile.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Telerik.Windows.Data
{
    public class RadObservableCollection<T> : ObservableCollection<T>
    {
        private bool _changedWhileSuspended;

        public RadObservableCollection()
        {
        }

        public RadObservableCollection(IEnumerable<T> collection) : base(collection)
        {
        }

        public bool NotificationsSuspended { get; private set; }

        public void SuspendNotifications()
        {
            NotificationsSuspended = true;
        }

        public void ResumeNotifications()
        {
            NotificationsSuspended = false;
            if (!_changedWhileSuspended)
                return;
            _changedWhileSuspended = false;
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (NotificationsSuspended)
            {
                _changedWhileSuspended = true;
                return;
            }
            base.OnCollectionChanged(e);
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (NotificationsSuspended)
                return;
            base.OnPropertyChanged(e);
        }
    }
}
