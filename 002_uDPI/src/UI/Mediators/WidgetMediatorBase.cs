/*
 * Serves as the base for mediators that link a widget to its device. The constructor caches the
 * controller, its device and that device's resource provider. Every hook for reads, writes, edits,
 * value changes and widget activation does nothing until a subclass overrides it. Dispose drops
 * the cached references, and subclasses extend that through the protected virtual overload.
 */
using System;

using uDPI.Data;
using uDPI.Log;
using uDPI.Device;
using uDPI.UI.Mediators;
using uDPI.DataTypes;
using uDPI.Localization;

namespace uDPI.UI.Mediators
{
    public class WidgetMediatorBase
    {
        protected string _Name;
        public string Name
        {
            get
            { return _Name; }
        }

        protected ILogger _Log = null;
        protected IWidgetController _WidgetController;
        protected IClientDevice _Device = null;
        protected IResourceProvider _ResourceProvider = null;

        public WidgetMediatorBase(string name, IWidgetController deviceWidget, ILogger logger)
        {
            _Log = logger;
            _Name = name;
            _WidgetController = deviceWidget;

            // The controller is dereferenced here, so deviceWidget must not be null. A null Device
            // leaves both _Device and _ResourceProvider null.
            _Device = deviceWidget.Device;

            if (_Device != null)
            {
                _ResourceProvider = _Device.ResourceProvider;
            }
        }

        public virtual void Initialize()
        { }

        public virtual void OnPreWriteAction(object source, WriteItemsEventArgs eventArgs)
        { }

        public virtual void OnPreReadAction(object source, ReadItemsEventArgs eventArgs)
        { }

        public virtual void OnPostWriteAction(object source, WriteResultItemsEventArgs eventArgs)
        { }

        public virtual void OnPostReadAction(object source, ReadResultItemsEventArgs eventArgs)
        { }

        public virtual void OnPostEditAction(object sender, DataItemEventArgs eventArgs)
        { }

        public virtual void OnDeviceValueChanged(object sender, DataItemEventArgs eventArgs)
        { }

        public virtual void OnPreEditAction(object sender, DataItemEventArgs eventArgs)
        { }

        public virtual void OnWidgetActivate()
        { }


        public virtual void OnWidgetDeactivate()
        { }

        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Only clears references and does not close the referenced objects, so a second call
        /// changes nothing further.
        /// </summary>
        protected virtual void Dispose(bool disposable)
        {
            if (disposable)
            {
                _Device = null;
                _ResourceProvider = null;
                _WidgetController = null;

            }
        }
        #endregion
    }
}
