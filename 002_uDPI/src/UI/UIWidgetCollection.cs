/*
 * Holds a set of widgets as a list and tears them all down together. Dispose skips null entries
 * and takes each remaining widget through deactivation, closing and disposal, then empties the
 * list.
 */
using System;
using System.Collections.Generic;

namespace uDPI.UI
{
    public class UIWidgetCollection : List<IWidget>, IDisposable
    {
        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
        }

        private void Dispose(bool disposable)
        {
            if (disposable)
            {
                foreach (IWidget widget in this)
                {
                    if (widget != null)
                    {
                        widget.DeactivateWidget();
                        widget.Close();
                        widget.Dispose();
                    }
                }

                // Emptying the list leaves no disposed widget reachable through it.
                this.Clear();
            }
        }
        #endregion
    }
}
