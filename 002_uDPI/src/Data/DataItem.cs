/*
 * The data item a client device creates for one variable of its FDA configuration. It holds the
 * value last taken from the device and the value the user typed. Once the user changes it, the
 * item is hot: Value and the writable value give the user's value until a forced device value
 * drops it. Each user value is checked by the validator named like the variable, when the device
 * has one, and the text is the device's formatting of Value with the variable's formatter and
 * display format.
 */
using System;
using System.Globalization;
using uDPI.Common;
using uDPI.DataTypes;
using uDPI.DataTypes.DataValues;
using uDPI.Delegates;
using uDPI.Device;
using uDPI.Localization;
using uDPI.Log;
using uDPI.UI.Validators;
using uDPI.Util;

namespace uDPI.Data
{
    public class DataItem : IDataItem
    {
        #region Members

        private VariableDefinition _Definition = null;
        private IClientDevice _Device = null;
        private IResourceProvider _ResourceProvider = null;
        private ILogger _Log = null;
        private object _DeviceValue = null;
        private object _UserValue = null;
        private bool _IsHot = false;
        private string _Text = string.Empty;

        #endregion Members

        #region Construction

        public DataItem(VariableDefinition definition, IClientDevice device, IResourceProvider resourceProvider, ILogger logger, OperationMode operationMode)
        {
            _Definition = definition;
            _Device = device;
            _ResourceProvider = resourceProvider;
            _Log = logger;
            Enabled = true;
            Visible = true;
            ValidationError = string.Empty;
        }

        #endregion Construction

        #region Events

        public event DataItemValueChangedEventDelegate UserChangedDataItem;

        public event DataItemValueChangedEventDelegate DeviceValueChanged;

        #endregion Events

        #region Properties

        public string Name
        {
            get { return _Definition.Name; }
        }

        public VariableDefinition Definition
        {
            get { return _Definition; }
        }

        /// <summary>
        /// The formatted Value, as the last GetFormatedText made it.
        /// </summary>
        public string Text
        {
            get { return _Text; }
        }

        /// <summary>
        /// True unless the variable's values are local ones from the configuration, as DataSource tells them apart.
        /// </summary>
        public bool IsDeviceItem
        {
            get { return !"local".Equals(_Definition.Source, StringComparison.OrdinalIgnoreCase); }
        }

        public object UserValue
        {
            get { return _UserValue; }
            set { SetUserValue(value); }
        }

        /// <summary>
        /// The value last taken from the device; setting a different one raises DeviceValueChanged.
        /// </summary>
        public object DeviceValue
        {
            get { return _DeviceValue; }
            set
            {
                if (Equals(_DeviceValue, value))
                {
                    return;
                }
                _DeviceValue = value;
                GetFormatedText();
                OnDeviceValueChanged();
            }
        }

        /// <summary>
        /// The user's value while the item is hot, otherwise the device value.
        /// </summary>
        public object Value
        {
            get { return _IsHot ? _UserValue : _DeviceValue; }
            set { SetValue(value); }
        }

        public bool IsHot
        {
            get { return _IsHot; }
            set
            {
                _IsHot = value;
                if (!value)
                {
                    IsInvalidData = false;
                    ValidationError = string.Empty;
                }
                GetFormatedText();
            }
        }

        public bool Enabled { get; set; }

        public bool Visible { get; set; }

        /// <summary>
        /// The value the item gave before the user's last change.
        /// </summary>
        public object OldValue { get; set; }

        public bool IsInvalidData { get; set; }

        public string ValidationError { get; set; }

        public DateTime SourceTimeStamp { get; private set; }

        #endregion Properties

        #region Values

        /// <summary>
        /// Takes the user's value: the item turns hot, is validated and raises UserChangedDataItem.
        /// </summary>
        public void SetUserValue(object value)
        {
            OldValue = Value;
            _UserValue = value;
            _IsHot = true;
            Validate(value);
            GetFormatedText();

            if (UserChangedDataItem != null)
            {
                UserChangedDataItem(this, new DataItemEventArgs(this));
            }
        }

        /// <summary>
        /// Takes the user's text as a value of the variable's data type; text that doesn't parse is kept as it is, for the validator to judge.
        /// </summary>
        public void SetFormatedValue(object userValue)
        {
            DataValue dataValue = ToDataValue(userValue);
            SetUserValue(dataValue == null ? userValue : dataValue.Value);
        }

        /// <summary>
        /// Takes a good read result as the device value; a hot item keeps giving the user's value.
        /// </summary>
        public void SetDeviceValue(ReadResult itemValueResult)
        {
            if (IsGood(itemValueResult))
            {
                SourceTimeStamp = itemValueResult.SourceTimestamp;
                DeviceValue = itemValueResult.GetValue();
            }
        }

        /// <summary>
        /// Takes a good read result as the device value even when it is the same, and drops the user's value and its validation.
        /// </summary>
        public void ForceSetDeviceValue(ReadResult itemValueResult)
        {
            if (IsGood(itemValueResult))
            {
                _UserValue = null;
                _DeviceValue = itemValueResult.GetValue();
                SourceTimeStamp = itemValueResult.SourceTimestamp;
                IsHot = false;
                OnDeviceValueChanged();
            }
        }

        /// <summary>
        /// Sets the device value without a read, e.g. a value the application computes.
        /// </summary>
        public void SetValue(object value)
        {
            DeviceValue = value;
        }

        /// <summary>
        /// Formats Value as the variable's data type; a value that doesn't parse as that type, e.g. the user's bad text, stays as it is.
        /// </summary>
        public void GetFormatedText()
        {
            DataValue dataValue = ToDataValue(Value);
            _Text = dataValue == null ? Convert.ToString(Value, CultureInfo.InvariantCulture) : _Device.GetFormattedText(_Definition.Formatter, dataValue.Value, _Definition.DisplayFormat);
        }

        public ReadSpecifier GetItemToRead()
        {
            return new ReadSpecifier(Name);
        }

        /// <summary>
        /// The item and its Value as the variable's data type; the value is null when it doesn't parse as that type.
        /// </summary>
        public WriteSpecifier GetWritableValue()
        {
            return new WriteSpecifier(Name, ToDataValue(Value));
        }

        /// <summary>
        /// The items the validator of the variable reads, e.g. the one a dynamic range depends on.
        /// </summary>
        public DpiList<ReadSpecifier> GetRelatedDataItems()
        {
            IValidator validator = _Device.GetValidator(Name);
            DpiList<ReadSpecifier> items = validator == null ? null : validator.GetValidatorItems();
            return items ?? new DpiList<ReadSpecifier>();
        }

        /// <summary>
        /// Hands a related item's value to the validator and validates the user's value again.
        /// </summary>
        public void UpdateRelatedItem(ReadResult valueResult)
        {
            IValidator validator = _Device.GetValidator(Name);
            if (validator == null || valueResult == null)
            {
                return;
            }

            validator.UpdateValues(new DpiList<ReadResult>() { valueResult });
            if (_IsHot)
            {
                Validate(_UserValue);
            }
        }

        #endregion Values

        #region Helpers

        private void Validate(object value)
        {
            IValidator validator = _Device.GetValidator(Name);
            IsInvalidData = validator != null && !validator.IsValid(value);
            ValidationError = IsInvalidData && validator.Definition != null ? _ResourceProvider.GetString(validator.Definition.ErrorDescription) : string.Empty;
        }

        private bool IsGood(ReadResult itemValueResult)
        {
            if (itemValueResult == null || itemValueResult.IsStatusBad())
            {
                _Log.Error(string.Format("DataItem::SetDeviceValue: Failed to set the device value of {0}, the read result is null or bad", Name), LogType.Application);
                return false;
            }
            return true;
        }

        private DataValue ToDataValue(object value)
        {
            return value == null ? null : DataValue.GetDataValue(DPIUtility.GetDataType(_Definition.DataType), Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        private void OnDeviceValueChanged()
        {
            if (DeviceValueChanged != null)
            {
                DeviceValueChanged(this, new DataItemEventArgs(this));
            }
        }

        #endregion Helpers

        #region IDisposable

        public void Dispose()
        {
            UserChangedDataItem = null;
            DeviceValueChanged = null;
            _Device = null;
            _ResourceProvider = null;
        }

        #endregion IDisposable
    }
}
