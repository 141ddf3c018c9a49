/*
 * Gives concrete formatters shared access to a device, a definition and a logger, plus a change
 * event that they raise themselves. The name is copied from the definition once, at construction,
 * and disposal clears every reference and subscriber.
 */
using System;
using uDPI.Device;
using uDPI.Log;


namespace uDPI.Formatters {
    public abstract class FormatterBase : IFormatter, IDisposable {
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// With disposing false nothing is cleared; with true, setting the delegate to null drops
        /// all subscribers at once.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (disposing) {
                _FormatterValueChanged = null;
                _Device = null;
                _Definition = null;
                _Log = null;
            }
        }

        protected string _Name;
        protected Delegates.FormatterValueChangedDelegate _FormatterValueChanged;
        public abstract DataTypes.DpiList<DataTypes.ReadSpecifier> GetFormatterItems();
        public abstract void UpdateValues(DataTypes.DpiList<DataTypes.ReadResult> readResults);
        public abstract string Format(object value, string formatString);
        public string Name {
            get { return _Name; }
        }
        /// <summary>
        /// Subscribers are combined into the protected field, which stays null until the first add.
        /// </summary>
        public event Delegates.FormatterValueChangedDelegate FormatterValueChanged {
            add {
                _FormatterValueChanged += value;
            }
            remove {
                _FormatterValueChanged -= value;
            }
        }
        protected ILogger _Log = null;
        protected IDeviceBase _Device = null;
        protected Common.FormatterDefinition _Definition = null;
        /// <summary>
        /// A null definition leaves Name null; the device and logger are stored without checks.
        /// </summary>
        public FormatterBase(IDeviceBase device, Common.FormatterDefinition definition, ILogger logger) {
            _Device = device;
            _Definition = definition;
            if (_Definition != null) {
                _Name = _Definition.Name;
            }
            _Log = logger;
        }
    }
}
