/*
 * Checks text against one of a fixed set of character classes chosen by the definition's Format
 * name. Each named format maps to a regular expression anchored at both ends with a * repeat, so
 * the whole string must consist of allowed characters and an empty string always passes. Any other
 * format name, including one that differs only in letter case, leaves the result false.
 */
using System.Text.RegularExpressions;

using uDPI.Log;
using uDPI.Device;
using uDPI.Common;
using uDPI.DataTypes;

namespace uDPI.UI.Validators
{
    public class StringFormatValidator:ValidatorBase
    {
        /// <summary>
        /// ITypedValidator Implementation
        /// </summary>
        public StringFormatValidator(ValidatorDefinition validatorDef, IClientDevice device,ILogger logger)
            : base(validatorDef, device,logger)
        {
            _FormatValidatorDefn = validatorDef as FormatValidatorDefinition;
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
            bool valid = false;

            if (value == null)
            {
                _Log.Error("StringFormatValidator::isValid: Failed to validate. value is Null", LogType.Application);
                return valid;
            }

            // The ToString text is what gets checked, so a value that is not a string is judged by
            // its text form.
            string strValue = value.ToString();

            // Validate incoming (string) value based on the attribute value
            // Check the whether the value is matching with the Regular Expression specified 
            // in the format attribute of StringFormatValidatorDefinition
            switch (_FormatValidatorDefn.Format)
            {
                case "alphanumeric":
                    {
                        Regex regexAlphaNum = new Regex("^[a-zA-Z0-9]*$");
                        valid = regexAlphaNum.IsMatch(strValue);
                        break;
                    }

                case "numeric":
                    {
                        Regex regexNum = new Regex("^([0-9]*)$");
                        valid = regexNum.IsMatch(strValue);
                        break;
                    }

                case "alphabetic":
                    {
                        Regex regexAlpha = new Regex("^([a-zA-Z]*)$");
                        valid = regexAlpha.IsMatch(strValue);
                        break;
                    }

                case "packedascii":
                    {
                        // Allows ASCII letters, digits, underscore, whitespace and every non-word
                        // character. Because \W takes in all punctuation and symbols, only word
                        // characters outside the listed ASCII ranges, such as accented letters,
                        // are refused.
                        Regex regexpacked = new Regex(@"^[a-zA-Z0-9_\s\.\W+]*$");
                        valid = regexpacked.IsMatch(strValue);
                        break;
                    }

                case "ascii":
                    {
                        // Allows the ASCII characters, codes 0 to 127, and nothing else.
                        Regex regexAscii = new Regex(@"^[\x00-\x7F]*$");
                        valid = regexAscii.IsMatch(strValue);
                        break;
                    }

                case "visible":
                    {
                        // The range /-9 covers '/' and the digits, so this format admits ASCII
                        // letters, digits, '/' and '-'.
                        Regex regexVisible = new Regex(@"^[a-zA-Z\/-9\-]*$");
                        valid = regexVisible.IsMatch(strValue);
                        break;
                    }
            }

            return valid;
        }
    }
}
