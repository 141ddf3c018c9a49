/*
 * Accepts any value whose text length lies within the definition's minimum and maximum length,
 * with the comparison done by ValueComparer. It needs no device reads and ignores read results.
 */
using uDPI.Log;
using uDPI.Util;
using uDPI.Device;
using uDPI.Common;
using uDPI.DataTypes;

namespace uDPI.UI.Validators
{
    public class StringLengthValidator:ValidatorBase
    {
        /// <summary>
        /// ITypedValidator Implementation
        /// </summary>
        public StringLengthValidator(ValidatorDefinition validatorDefn, IClientDevice device,ILogger logger)
            : base(validatorDefn, device,logger)
        {
            // Left null when given another definition type.
            _LengthValidatorDefn = validatorDefn as LengthValidatorDefinition;
        }

        public override ValidatorDefinition Definition
        {
            get
            {
                return _LengthValidatorDefn;
            }
            set
            {
                _LengthValidatorDefn = value as LengthValidatorDefinition;
            }
        }

        LengthValidatorDefinition _LengthValidatorDefn = null;

        public override DpiList<ReadSpecifier> GetValidatorItems()
        {
            return null;
        }

        public override void UpdateValues(DpiList<ReadResult> readResults)
        {
        }

        public override bool IsValid(object value)
        {
            bool valid = false;

            if (value == null)
            {
                _Log.Error("StringLengthValidator::isValid: Failed to validate. value is Null", LogType.Application);
                return valid;
            }

            // The length counts the UTF-16 characters of the ToString text, including spaces. An
            // empty string has length 0 and is judged against MinLength like any other length.
            int strValLength = value.ToString().Length;

            valid = ValueComparer.IsValueWithInRange<int>(strValLength, _LengthValidatorDefn.MinLength, _LengthValidatorDefn.MaxLength);
            return valid;
        }
    }
}
