/*
 * Gives user-interface operations a shared base that holds the operation's name, the widget
 * controller, the device taken from that controller, and a logger. Derived classes supply Execute
 * and may extend Dispose(bool), which releases only the device and controller references.
 */
using System;
using uDPI.Common;
using uDPI.Device;
using uDPI.Log;

namespace uDPI.UI.Operations
{
    /// <summary>
    /// Operation base class
    /// </summary>
    public abstract class OperationBase : IOperation, IDisposable
    {
        #region private  memebers

        protected IClientDevice _Device = null;
        private string _Name = string.Empty;
        protected IWidgetController _WidgetController = null;
        protected ILogger _Log = null;
        #endregion private memebers

        #region constructor

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="definition">operation definition</param>
        /// <param name="widgetController">widget controlloer instance</param>
        /// <param name="logger">logger instance</param>
        public OperationBase(OperationDefinition definition, IWidgetController widgetController, ILogger logger)
        {
            // The definition is dereferenced at once, so it must not be null, and only its name is
            // kept.
            _Name = definition.Name;
            _Log = logger;
            _WidgetController = widgetController;
            // Without a widget controller the device stays null; the error is logged but
            // construction still succeeds, so _Device may be null in derived classes.
            if (_WidgetController != null)
            {
                _Device = _WidgetController.Device;
            }
            else
            {
                _Log.Error("OperationBase :: OperationBase : WidgetController is Null", LogType.Application);
            }
        }

        #endregion constructor

        #region public members

        /// <summary>
        /// Gets the name of the Operation
        /// </summary>
        public string Name
        {
            get { return this._Name; }
        }

        public abstract bool Execute();

        #endregion

        #region IDisposable
        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {            
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposable">dispose or not</param>
        protected virtual void Dispose(bool disposable)
        {
            // An override should call this base method so the device and controller references are
            // dropped; the name and logger are kept.
            if (disposable)
            {
                _Device = null;
                _WidgetController = null;
            }
        }
        #endregion
    }
}
