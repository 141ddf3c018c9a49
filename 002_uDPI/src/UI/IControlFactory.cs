using uDPI.Common;
using uDPI.Core;
using uDPI.Device;

namespace uDPI.UI
{
    /// <summary>
    /// Interface for the control factory.
    /// </summary>
    public interface IControlFactory
    {
        /// <summary>
        /// Initalize the control factory.
        /// </summary>
        /// <param name="package">Package used.</param>
        /// <returns>true if the control factory is successfully initialized, false otherwise.</returns>
        bool Initialize(IDPIPackage package, string ctrlDictionaryPath);

        /// <summary>
        /// Create a widget.
        /// </summary>
        /// <param name="device">Device associated with the widget.</param>
        /// <param name="controlDefinition">Control definition of the widget.</param>
        /// <param name="operationMode">Operation mode of the widget.</param>
        /// <returns>The newly created widget based on the provided control definition.</returns>
        IWidget CreateWidget(IClientDevice device, ControlDefinition controlDefinition, OperationMode operationMode);

        /// <summary>
        /// Create a control.
        /// </summary>
        /// <param name="widget">Widget associated with the control to be created.</param>
        /// <param name="controlDefinition">Control definition of the control.</param>
        /// <returns>The newly created control based on the provided control definition.</returns>
        IControl CreateControl(IWidgetController widget, ControlDefinition controlDefinition);
    }
}
