/*
 * One named variable as seen by the UI. It holds separate user, device, current and old values,
 * plus display flags, a validation state and its VariableDefinition. It raises events when the
 * user or the device changes the value.
 */
using System;
using uDPI.Common;
using uDPI.Delegates;
using uDPI.DataTypes;
namespace uDPI.Data
{
    public interface IDataItem : IDisposable
    {
        string Name { get; }

        /// <summary>
        /// Both events use the same delegate, so one handler can serve user changes and device
        /// changes alike.
        /// </summary>
        event DataItemValueChangedEventDelegate UserChangedDataItem;
        event DataItemValueChangedEventDelegate DeviceValueChanged;

        string Text { get; }

        object UserValue
        {
            get;
            set;
        }

        bool IsDeviceItem { get; }
        object DeviceValue
        {
            get;
            set;
        }

        object Value
        {
            get;
            set;
        }
        bool IsHot
        {
            get;
            set;
        }

        bool Enabled
        {
            get;
            set;
        }

        bool Visible
        {
            get;
            set;
        }

        object OldValue
        {
            get;
            set;
        }

        VariableDefinition Definition { get; }

        bool IsInvalidData { get; set; }

        String ValidationError { get; set; }
        void SetUserValue(object value);

        /// <summary>
        /// SetDeviceValue and ForceSetDeviceValue take the same ReadResult but are separate
        /// operations, so neither should be assumed to stand in for the other.
        /// </summary>
        void SetDeviceValue(ReadResult itemValueResult);

        void ForceSetDeviceValue(ReadResult itemValueResult);
        
        void GetFormatedText();

        /// <summary>
        /// These return the WriteSpecifier and ReadSpecifier types that fill the DpiList arguments
        /// of IDataSource and IDeviceBase reads and writes.
        /// </summary>
        WriteSpecifier GetWritableValue();

        ReadSpecifier GetItemToRead();

        void SetFormatedValue(object userValue);

        void UpdateRelatedItem(ReadResult valueResult);

        void SetValue(Object value);

        DpiList<ReadSpecifier> GetRelatedDataItems();

        DateTime SourceTimeStamp { get; }
        
    }
}
