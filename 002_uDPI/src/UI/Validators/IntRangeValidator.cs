/*
 * Accepts a value only when its text parses as an int that lies within the definition's minimum
 * and maximum, compared as long values through ValueComparer. It uses no device data, so it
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
    public class IntRangeValidator:ValidatorBase
    {
        public IntRangeValidator(ValidatorDefinition validatorDefn, IClientDevice device,ILogger logger)
            : base(validatorDefn, device,logger)
        {
            // Left null when the definition is of another type.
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
                _Log.Error("IntRangeValidator::isValid: Failed to validate. value is Null", LogType.Application);
                return bValid;
            }

            //Get the Int value from the string to validate it with range value in the range attribute
            int intValue = -1;
            // Decimal text such as "5.0" and values beyond the int range fail here, before the
            // bounds are checked.
            if (!int.TryParse(value.ToString(), out intValue))
            {
                _Log.Error(string.Format("IntRangeValidator::isValid: Failed to validate. Value {0} is not able to convert to integer type", value.ToString()), LogType.Application);
                return bValid;
            }

            /// Now Get the min Range and max Range values from range attribute and compare with incoming value 
            bValid = ValueComparer.IsValueWithInRange<long>(intValue, _RangeValidatorDefn.MinValue, _RangeValidatorDefn.MaxValue);

            // Example: with MinValue 1 and MaxValue 10, "7" passes and "0" fails. Whether the
            // bounds themselves count as inside is decided by ValueComparer.
            return bValid;
        }
    }
}
