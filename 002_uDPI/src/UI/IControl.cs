using System;
using uDPI.Common;
using uDPI.Device;
using uDPI.Log;

namespace uDPI.UI
{
    /// <summary>
    /// Interface definition of the uDPI control.
    /// </summary>
    public interface IControl : IDisposable
    {
        /// <summary>
        /// Control definition.
        /// </summary>
        ControlDefinition Definition { get; set; }

        /// <summary>
        /// Controller associated with the control.
        /// </summary>
        IWidgetController Controller { get; set; }

        /// <summary>
        /// Dpi device associated with the control.
        /// </summary>
        IClientDevice Device { get; set; }

        /// <summary>
        /// Enable or disable the control.
        /// </summary>
        bool Enabled { get; set; }

        /// <summary>
        /// Enable or disable the visibility of the control.
        /// </summary>
        bool Visible { get; set; }  

        /// <summary>
        /// Control logger.
        /// </summary>
        ILogger Logger { get; set; }

        #region Methods
        /// <summary>
        /// Control initialization.
        /// </summary>
        void Initialize();
        #endregion
    }
}
