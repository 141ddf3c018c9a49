/*
 * An ObservableCollection whose change notifications reach each subscriber on that subscriber's
 * own dispatcher thread. The overridden CollectionChanged event keeps its own handler list, and
 * OnCollectionChanged walks that list one handler at a time inside BlockReentrancy.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows.Threading;

namespace uDPI.Util
{
    public class ObservableCollectionEx<T> : ObservableCollection<T>
    {
        #region CollectionChanged
        public override event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Raise CollectionChanged event to any listeners, marshalling the call
        /// to the dispatcher thread of listeners that are dispatcher objects.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            using (BlockReentrancy())
            {
                NotifyCollectionChangedEventHandler eh = CollectionChanged;
                if (eh == null)
                {
                    return;
                }
                Delegate[] delarray = eh.GetInvocationList();
                foreach (NotifyCollectionChangedEventHandler nh in delarray)
                {
                    // A handler whose target is a DispatcherObject owned by another thread runs
                    // synchronously through that Dispatcher at DataBind priority. Static handlers
                    // and handlers with non-dispatcher targets run directly on the calling thread.
                    DispatcherObject dispObj = nh.Target as DispatcherObject;
                    if (null != dispObj && !dispObj.CheckAccess())
                    {
                        dispObj.Dispatcher.Invoke(DispatcherPriority.DataBind, nh, this, e);
                    }
                    else
                    {
                        nh(this, e);
                    }
                }
            }
        }
        #endregion
    }
}
