/*
 * Carries the single data item that an item event concerns. It also nests the handler types for
 * added, disabled, enabled, hidden, read, removed and visible events.
 */
using System;

namespace uDPI.Data
{
    public class DataItemEventArgs : EventArgs
    {
        public IDataItem Item { get; protected set; }


        public DataItemEventArgs(IDataItem dataItem)
        {
            this.Item = dataItem;
        }

        /// <summary>
        /// All seven delegates share one signature, but as distinct delegate types they do not
        /// convert into one another, so each event needs a handler of its own type.
        /// </summary>
        public delegate void DataItemAddedEventDelegate(object sender, DataItemEventArgs eventArgs);
        public delegate void DataItemDisabledEventDelegate(object sender, DataItemEventArgs eventArgs);
        public delegate void DataItemEnabledEventDelegate(object sender, DataItemEventArgs eventArgs);
        public delegate void DataItemHiddenEventDelegate(object sender, DataItemEventArgs eventArgs);
        public delegate void DataItemReadEventDelegate(object sender, DataItemEventArgs eventArgs);
        public delegate void DataItemRemovedEventDelegate(object sender, DataItemEventArgs eventArgs);
        public delegate void DataItemVisibleEventDelegate(object sender, DataItemEventArgs eventArgs);
    }



}
