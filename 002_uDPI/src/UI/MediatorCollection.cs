/*
 * Holds widget mediators that can be looked up by their name, and disposes them together when the
 * collection itself is disposed. The public Dispose runs the private overload, which disposes each
 * mediator in turn and only then empties the collection.
 */
namespace uDPI.UI
{
    using System;

    /// <summary>
    /// Represents a collection of widget mediators keyed by name
    /// </summary>
    public class MediatorCollection : System.Collections.ObjectModel.KeyedCollection<string, IWidgetMediator> , IDisposable
    {
        /// <summary>When implemented in a derived class, extracts the key from the specified element.</summary>
        /// <param name="item">The element from which to extract the key.</param>
        /// <returns>The key for the specified element.</returns>
        protected override string GetKeyForItem(IWidgetMediator item)
        {
            // The key is read when an item is added, so two mediators with the same name cannot
            // both be added; the collection throws instead.
            return item.Name;
        }

        /// <summary>Disposes every mediator in the collection and clears it.</summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes every mediator in the collection and clears it.
        /// </summary>
        /// <param name="disposable">Dispose flag</param>
        private void Dispose(bool disposable)
        {
            if (disposable)
            {
                System.Collections.Generic.IEnumerator<IWidgetMediator> enumerator = this.GetEnumerator();
                while(enumerator.MoveNext()){
                    IWidgetMediator mediator = enumerator.Current;
                    if (mediator != null)
                    {
                        mediator.Dispose();
                        mediator = null;
                    }
                }
                // Emptied only after the loop ends, since changing the collection while it is
                // being enumerated would throw.
                this.Clear();
            }
        }
    }
}
