/*
 * Checks that a decimal entry has no more integer and decimal digits than a format string allows.
 * The value must first parse as a float. The format, such as "3.2f", is split at the dot into an
 * integer limit and a decimal limit, with any f or F suffix removed. After a regular expression
 * test, the float's own text is split at the dot and the length of each part is compared with its
 * limit.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

using uDPI.Log;
using uDPI.Device;
using uDPI.Common;
using uDPI.DataTypes;

namespace uDPI.UI.Validators
{
    public class FloatFormatValidator:ValidatorBase
    {
        /// <summary>
        /// ITypedValidator Implementation
        /// </summary>
        public FloatFormatValidator(ValidatorDefinition validatorDefn, IClientDevice device,ILogger logger)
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
                _Log.Error("FloatFormatValidator::isValid: Failed to validate. value is Null", LogType.Application);
                return bValid;
            }

            // The trimmed text is used for parsing and for the regular expression below.
            string strValue = value.ToString().Trim();
            float floatValue = 0;
            if (!Single.TryParse(strValue, out floatValue))
            {
                _Log.Error(string.Format("FloatFormatValidator::isValid: Failed to validate. Value {0} is not able to convert to float type", strValue), LogType.Application);
                return bValid;
            }

            //Get the Min and Max Format from the Format Attribute
            if (_FormatValidatorDefn == null)
            {
                _Log.Error (string.Format("FloatFormatValidator::isValid: Failed to validate. Format Validator Definition is Null for Value {0}",strValue), LogType.Application);
                return bValid;
            }

            if (string.IsNullOrEmpty(_FormatValidatorDefn.Format))
            {
                _Log.Debug(string.Format("FloatFormatValidator::isValid: Failed to validate. Float Format is Empty for Value {0}", strValue), LogType.Application);
                return bValid;
            }

            // The characters counted come from the parsed float rendered back to text, not from
            // what was typed, with '.' as the decimal separator and no exponent whatever the
            // culture. "0012.50" is therefore measured as "12.5".
            string formatValue = floatValue.ToString("0.#########", CultureInfo.InvariantCulture);
            // Whole numbers render without a dot, so ".0" is appended to give the split below
            // a decimal part.
            if (!formatValue.Contains('.'))
            {
                formatValue += ".0";
            }

            // The format is expected to contain a dot: "3.2f" gives integerFormatValue "3" and,
            // after the suffix is trimmed, decimalFormatValue "2".
            string[] formatOfFloat = _FormatValidatorDefn.Format.Split('.');
            string integerFormatValue = formatOfFloat[0];
            string decimalFormatValue = formatOfFloat[1];
            decimalFormatValue = decimalFormatValue.TrimEnd('f','F');

            string regexOfFloatExp = "^[-+]?[0-9]{0," + integerFormatValue + "}(" + Regex.Escape(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator) + "[0-9]{0," + decimalFormatValue + "})?$";

			Regex regexOfFloat = new Regex(regexOfFloatExp);
			bValid = regexOfFloat.IsMatch(strValue);
            if (!bValid)
            {
                _Log.Debug(string.Format("FloatFormatValidator::isValid: Validation Failed.Value {0} is not matching with Float Expression", strValue), LogType.Application);
                return bValid;
            }

            string[] valueFormat = formatValue.Split('.');
            string integerOfValue = valueFormat[0];
            string decimalValue = valueFormat[1];

            int maxInteger = 0;
            int maxDecimalValue = 0;
            
            // Both limits must be whole numbers, so a format part such as "x" makes the value fail
            // here.
            bValid = Int32.TryParse(integerFormatValue, out maxInteger);
            if (!bValid)
            {
                _Log.Error(string.Format("FloatFormatValidator::isValid: Failed to validate. Paring the value failed for the value{0}", strValue), LogType.Application);
                return bValid;
            }

            bValid = Int32.TryParse(decimalFormatValue, out maxDecimalValue);
            if (!bValid)
            {
                _Log.Error(string.Format("FloatFormatValidator::isValid: Failed to validate. Paring the value failed for the value{0}", strValue), LogType.Application);
                return bValid;
            }

            // Example with format "3.2f": 123.45 renders as "123.45", giving three integer
            // characters against a limit of 3 and two decimal characters against a limit of 2, so
            // it passes. 1234.5 fails on the integer part. A minus sign counts as one integer
            // character.
            bValid = (integerOfValue.Count() <= maxInteger) ? true : false;

            if (!bValid)
            {
                return bValid;
            }

            bValid = (decimalValue.Count() <= maxDecimalValue) ? true : false;

            if (!bValid)
            {
                return bValid;
            }

            return bValid;
        }
    }
}
