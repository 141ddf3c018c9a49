/*
 * Holds widget controllers keyed by their name and disposes them as a group. Calling Dispose
 * disposes every non-null controller in enumeration order, then removes them all from the
 * collection.
 */
namespace uDPI.UI
{
    using System;

    /// <summary>
    /// Represents a collection of widgets
    /// </summary>
    public class WidgetCollection : System.Collections.ObjectModel.KeyedCollection<string, IWidgetController> , IDisposable
    {
        /// <summary>When implemented in a derived class, extracts the key from the specified element.</summary>
        /// <param name="item">The element from which to extract the key.</param>
        /// <returns>The key for the specified element.</returns>
        protected override string GetKeyForItem(IWidgetController item)
        {
            // Each controller's name becomes its lookup key when it is added, so names must be
            // unique within one collection.
            return item.Name;
        }

        /// <summary>Disposes every widget in the collection and clears it.</summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes every widget in the collection and clears it.
        /// </summary>
        /// <param name="disposable">Dispose flag</param>
        private void Dispose(bool disposable)
        {
            // The work runs only when the flag is true, which the public Dispose always passes.
            if (disposable)
            {
                System.Collections.Generic.IEnumerator<IWidgetController> enumerator = this.GetEnumerator();
                while(enumerator.MoveNext()){
                    IWidgetController widget = enumerator.Current;
                    if (widget != null)
                    {
                        widget.Dispose();
                        widget = null;
                    }
                }
                // Items are removed only after the loop, since changing the list during
                // enumeration would throw.
                this.Clear();
            }
        }
    }
}
