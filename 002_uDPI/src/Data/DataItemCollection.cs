/*
 * Keeps data items keyed by each item's Name. Disposing the collection disposes every non-null
 * item first and then empties it, so a disposed collection holds no entries.
 */
using System;
using System.Collections.ObjectModel;

namespace uDPI.Data
{
    public class DataItemCollection : KeyedCollection<string, IDataItem>, IDisposable
    {
        protected override string GetKeyForItem(IDataItem item)
        {
            if (item == null)
                return string.Empty;

            return item.Name;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Items are disposed before Clear removes them. Nulling the loop variable only drops the
        /// local reference, not the stored entry.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
               var enumerator = this.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    var dataItem = enumerator.Current;
                    if (dataItem == null)
                        continue;
                    dataItem.Dispose();
                    dataItem = null;
                }
                this.Clear();
            }
        }
    }
}
