/*
 * An observable list of enum items with a linear lookup by name. Disposing the list disposes each
 * non-null item and then clears it.
 */
using System;
using uDPI.Util;

namespace uDPI.Data
{
    public class Enumeration : ObservableCollectionEx<EnumItem>, IDisposable
    {
        /// <summary>
        /// Scans in list order and returns the first item whose Name equals name under ordinal
        /// string equality. Returns null when nothing matches.
        /// </summary>
        public EnumItem GetEnumItem(string name)
        {
            foreach(EnumItem enumItem in this)
            {
                if (enumItem.Name == name)
                    return enumItem;
            }
            return null;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        private void Dispose(bool disposable)
        {
            if (disposable)
            {
                var enumerator = this.GetEnumerator();
                while(enumerator.MoveNext())
                {
                    var item = enumerator.Current;
                    if (item != null)
                    {
                        item.Dispose();
                        item = null;
                    }
                }
                this.ClearItems();
            }
        }
    }
}
