using System;
using uDPI.Data;
using uDPI.DataTypes;

namespace uDPI.UI
{
    /// <summary>
    /// Provides easy way using events to get notify when the widget is initializing, changing to another widget, etc. o show or hide widgets.
    /// </summary>
    public interface IWidgetMediator : IDisposable
    {
        /// <summary>
        /// Gets the name of the widget mediator.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        string Name { get; }

        /// <summary>
        /// This method should implement all the initializations required, typically this should be where the Event registration happens.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Defines the action to perform when widget is activated
        /// </summary>
        void OnWidgetActivate();

        /// <summary>
        /// Defines the action to perform when widget is deactivated
        /// </summary>
        void OnWidgetDeactivate();

        /// <summary>
        /// Pre read action is invoked before the read call.
        /// </summary>
        /// <param name="source">Sender of the event.</param>
        /// <param name="eventArgs">Event args holding the items to read and the context in which they should be read.</param>
        void OnPreReadAction(object source, ReadItemsEventArgs eventArgs);

        /// <summary>
        /// Post read action is invoked after the read call.
        /// </summary>
        /// <param name="source">Sender of the event.</param>
        /// <param name="eventArgs">Event args holding the read results.</param>
        void OnPostReadAction(object source, ReadResultItemsEventArgs eventArgs);

        /// <summary>
        /// Pre write action is invoked before the write call.
        /// </summary>
        /// <param name="source">Sender of the event.</param>
        /// <param name="eventArgs">Event args holding the items to write and the context in which they should be written.</param>
        void OnPreWriteAction(object source, WriteItemsEventArgs eventArgs);

        /// <summary>
        /// Post write action is invoked after the write call.
        /// </summary>
        /// <param name="source">Sender of the event.</param>
        /// <param name="eventArgs">Event args holding the write results.</param>
        void OnPostWriteAction(object source, WriteResultItemsEventArgs eventArgs);

        /// <summary>
        /// Pre edit action is invoked before the item is edited.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="eventArgs">Event args holding the edited item.</param>
        void OnPreEditAction(object sender, DataItemEventArgs eventArgs);

        /// <summary>
        /// Post edit action is invoked after the item is edited.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="eventArgs">Event args holding the edited item.</param>
        void OnPostEditAction(object sender, DataItemEventArgs eventArgs);

        /// <summary>
        /// On Device Value Changed is invoked when the value of a control is changed.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="eventArgs">Event args holding the hot item.</param>
        void OnDeviceValueChanged(object sender, DataItemEventArgs eventArgs);
    }
}
