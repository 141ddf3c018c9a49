/*
 * Limits how many digits a whole-number entry may have. The value must parse as an int. Its text,
 * with leading sign characters removed, is then counted against the number taken from the format
 * string.
 */
using System;

using uDPI.Log;
using uDPI.Device;
using uDPI.Common;
using uDPI.DataTypes;
using uDPI.Configuration;

namespace uDPI.UI.Validators
{
    public class IntFormatValidator:ValidatorBase
    {
        /// <summary>
        /// ITypedValidator Implementation
        /// </summary>
        public IntFormatValidator(ValidatorDefinition validatorDefn, IClientDevice device,ILogger logger)
            : base(validatorDefn, device,logger)
        {
            _FormatValidatorDefn = validatorDefn as FormatValidatorDefinition;
        }

        public override ValidatorDefinition Definition
        {
            get
            {
                return _FormatValidatorDefn;
            }
            set
            {
                _FormatValidatorDefn = value as FormatValidatorDefinition;
            }
        }

        FormatValidatorDefinition _FormatValidatorDefn = null;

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
                _Log.Error("IntFormatValidator::isValid: Failed to validate. value is Null", LogType.Application);
                return bValid;
            }

            int intValue = -1;
            // Parsing first rejects decimals and values outside the int range, before any
            // counting.
            if(!int.TryParse(value.ToString(), out intValue))
            {
                _Log.Error(string.Format("IntFormatValidator::isValid: Failed to validate. Value {0} is not able to convert to integer type", value.ToString()), LogType.Application);
                return bValid;
            }

            // Validate incoming ( string ) value with Format attribute value
            // Get the int value string length and compare with count of format value
            var strValue = value.ToString().TrimStart(new char[] {'+','-' });

            // Signs are stripped first, so "-123" counts as three characters. Leading zeros stay,
            // so "007" also counts as three, and any surrounding spaces the parser accepted are
            // counted too.
            int strValLength = strValue.Length;
            // An empty format rejects every value.
            if (string.IsNullOrEmpty(_FormatValidatorDefn.Format))
            {
                return bValid;
            }

            // The letters d and u are trimmed from both ends, so "5d" or "u5" gives a limit of 5.
            string format = _FormatValidatorDefn.Format.Trim(new char[] { 'd', 'u' });

            int maxSize = -1;

            if (!int.TryParse(format, out maxSize))
            {
                _Log.Error(string.Format("IntFormatValidator::isValid: Failed to validate. Value {0} is not able to convert to integer type", format), LogType.Application);
                return bValid;
            }

            // Example with format "5d": "-12345" counts 5 and passes, while "123456" counts 6 and
            // fails.
            bValid = (strValLength <= maxSize) ? true : false;

            return bValid;
        }
    }
}
