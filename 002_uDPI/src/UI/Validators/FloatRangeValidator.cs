/*
 * Accepts a value only when its text parses as a float that lies within the minimum and maximum of
 * a range definition, with the comparison done by ValueComparer. It needs no device data, so it
 * requests no reads and ignores read results.
 */
using System;
using uDPI.Log;
using uDPI.Device;
using uDPI.Util;
using uDPI.DataTypes;
using uDPI.Common;

namespace uDPI.UI.Validators
{
    public class FloatRangeValidator:ValidatorBase
    {
        /// <summary>
        /// ITypedValidator Implementation
        /// </summary>
        public FloatRangeValidator(ValidatorDefinition validatorDefn, IClientDevice device,ILogger logger)
            : base(validatorDefn, device,logger)
        {
            // Any definition that is not a range definition leaves this null.
            _RangeValidatorDefn = validatorDefn as RangeValidatorDefinition;
        }

        public override ValidatorDefinition Definition
        {
            get
            {
                return _RangeValidatorDefn;
            }
            set
            {
                _RangeValidatorDefn = value as RangeValidatorDefinition;
            }
        }


        RangeValidatorDefinition _RangeValidatorDefn = null;

        /// <summary>
        /// Null here means this check requests no values from the device.
        /// </summary>
        public override DpiList<ReadSpecifier> GetValidatorItems()
        {
            return null;
        }

        public override void UpdateValues(DpiList<ReadResult> readResults)
        {
        }

        public override bool IsValid(object value)
        {
            bool bValid = false;

            if (value == null)
            {
                _Log.Error("StringFormatValidator::isValid: Failed to validate. value is Null", LogType.Application);
                return bValid;
            }

            //Get the float value from the string to validate it with range value in the range attribute
            float floatValue = 0;
            // Text is parsed with current-culture float rules, so "12.5" passes where '.' is the
            // decimal separator. Anything that does not parse, including an empty string, is
            // rejected.
            if (!Single.TryParse(value.ToString(), out floatValue))
            {
                _Log.Error(string.Format("StringFormatValidator::isValid: Failed to validate. Value {0} is not able to convert to float type", value.ToString()), LogType.Application);
                return bValid;
            }

            /// Now Get the min Range and max Range values from range attribute and compare with incoming value 
            bValid = ValueComparer.IsValueWithInRange<float>(floatValue, _RangeValidatorDefn.MinValue, _RangeValidatorDefn.MaxValue);

            return bValid;
        }
    }
}
