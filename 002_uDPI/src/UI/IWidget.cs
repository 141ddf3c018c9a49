using System.Windows.Controls;
using uDPI.Common;
using uDPI.DataTypes;

namespace uDPI.UI
{
    /// <summary>
    /// Widget interface.
    /// </summary>
    public interface IWidget : IControl
    {
        /// <summary>
        /// Set the label of the header.
        /// </summary>
        /// <param name="str">Label to set to the header of widget.</param>
        void SetHeaderLabel(string str);

        /// <summary>
        /// Event triggered when the widget is changed.
        /// In simlpe term this will triggered when write is performed.
        /// </summary>
        event WidgetHotStateChangeDelegate WidgetHotStateChanged;

        /// <summary>
        /// Used to enable/disable the close button in the widget.
        /// </summary>
        bool EnableCloseWidget { set; get; }

        /// <summary>
        /// Dirty flag of the widget.
        /// </summary>
        bool IsDirty { get; }

        /// <summary>
        /// Cancel any changes if changes were not committed.
        /// </summary>
        void CancelChanges();

        void ActivateWidget();

        void DeactivateWidget();

        /// <summary>
        /// Name of the widget.
        /// </summary>
        string WidgetName { set; get; }

        /// <summary>
        /// Clear all hot items.
        /// </summary>
        void ClearHotItems();

        /// <summary>
        /// Enable or disable the widget.
        /// </summary>
        /// <param name="state">If true the widget will be enabled, if false the widget will be disabled.</param>
        void SetEnableState(bool state);

        /// <summary>
        /// Event triggered when the selection is changed.
        /// </summary>
        event SelectionChangedEventHandler SelectionChanged;

        /// <summary>
        /// Removes the baby widget.
        /// </summary>
        /// <param name="widgetName">Name of the widget.</param>
        void Remove(string widgetName);

        void RemoveAll();
        UIWidgetCollection Widgets { get; }
        string Name { get; set; }
        OperationMode Mode { get; set; }
        void Close();
    }
}
