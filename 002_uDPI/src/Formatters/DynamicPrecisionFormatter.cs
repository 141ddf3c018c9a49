/*
 * Formats numbers with a count of decimals taken at run time from another device variable.
 * GetFormatterItems finds the configured variable whose formatter is this one, records the name of
 * its precision variable and returns a read request for it; for client devices it also keeps a
 * live data item. UpdateValues must come after that call: it pulls the precision out of the read
 * results and raises the change callback only when the value differs. Format maps the precision to
 * a pattern and hands value and pattern to DPIUtility.FormatFloat, re-reading the live item first
 * on client devices.
 */
using System;
using System.Linq;
using uDPI.Data;
using uDPI.DataTypes;
using uDPI.Device;
using uDPI.Configuration;
using uDPI.Common;
using uDPI.Util;
using uDPI.Log;

namespace uDPI.Formatters
{
    public class DynamicPrecisionFormatter : FormatterBase
    {
        #region PRIVATE
        
        /// <summary>
        /// Live data item for the precision variable, set only for client devices; Format reads its
        /// current Value on every call.
        /// </summary>
        private IDataItem _PrecisionVariable = null;
        /// <summary>
        /// Null until GetFormatterItems finds a configured precision variable; UpdateValues does
        /// nothing while it is null.
        /// </summary>
        private string _PrecisionVariableName = null;
        /// <summary>
        /// -1 means no precision is known yet; GetPrecision turns it into an empty pattern, so
        /// Format returns the unformatted text.
        /// </summary>
        private int _PrecisionVariableValue = -1;
        #endregion PRIVATE

        #region PUBLIC
        /// <summary>
        /// Name of the configuration section searched for the variable definitions.
        /// </summary>
        public string _VariableSection = "variableSection";
        #endregion PUBLIC

        #region PUBLIC METHODS
        public DynamicPrecisionFormatter(IDeviceBase device, FormatterDefinition definition, ILogger logger)
            : base(device, definition, logger)
        {
        }

        public override DpiList<ReadSpecifier> GetFormatterItems()
        {
            // Both the device and its configuration are needed to find the definition; without
            // them null is returned, unlike the later failures, which return an empty list.
            if (_Device == null || _Device.FDADeviceConfiguration == null)
            {
                _Log?.Error("DynamicPrecisionFormatter::GetFormatterItems: Failed to initialize Precsion Formatter. Device or FDA Configuration object is Null", LogType.Application);
                return null;
            }

            DpiList<ReadSpecifier> readSpecifierList = new DpiList<ReadSpecifier>();

            // Get all formatter item corresponding to the variable group.
            // the ReadSpecifierList is used to call the core to read all varaible datatype           
            Section variableSection = _Device.FDADeviceConfiguration.GetSection(_VariableSection);
            if (variableSection == null)
            {
                _Log?.Error("DynamicPrecisionFormatter :: GetFormatterItems : Variable Section is null", LogType.Application);
                return readSpecifierList;
            }
            // Picks the first variable definition whose Formatter matches this formatter's name;
            // if several variables share the formatter, only the first one's precision variable is
            // used.
            IConfigurationElement variableDefinition = variableSection.Children.Where(V =>
                                            V is VariableDefinition && (V as VariableDefinition).Formatter.Equals(_Definition.Name)).FirstOrDefault();
            if (variableDefinition == null)
            {
                _Log?.Error(String.Format("DynamicPrecisionFormatter::GetFormatterItems:Unable to get the variable definition for the formatter Item {0} ", _Definition.Name), LogType.Application);
                return readSpecifierList;
            }
            VariableDefinition varDef = variableDefinition as VariableDefinition;
            if (varDef == null)
            {
                _Log?.Error("DynamicPrecisionFormatter::GetFormatterItems:Failed to initialize the formatter, ConfigurationElement is not a VariableDefintion", LogType.Application);
                return readSpecifierList;
            }
            String precisionVariableName = varDef.DynamicPrecision;
            // No precision variable is configured: the empty list asks for nothing, and the name
            // stays null, so UpdateValues later logs and returns.
            if (String.IsNullOrEmpty(precisionVariableName))
            {
                return readSpecifierList;
            }

            _PrecisionVariableName = precisionVariableName;
            if (_Device is IClientDevice)
            {
                _PrecisionVariable = (_Device as IClientDevice).GetOrCreateDataItem(precisionVariableName, OperationMode.Online);
            }
            readSpecifierList.Add(new ReadSpecifier(precisionVariableName));
            return readSpecifierList;
        }

        public override void UpdateValues(DpiList<ReadResult> readResults)
        {
            if (readResults == null)
            {
                _Log?.Error("DynamicPrecisionFormatter::UpdateValues:Failed to update the values, invalid input arguments", LogType.Application);
                //nothing to do                
                return;
            }

            if (_PrecisionVariableName == null)
            {
                _Log?.Error("DynamicPrecisionFormatter::DynamicPrecisionFormatter:Failed to update the values, PrecisionVariable is Null", LogType.Application);
                //Cant do anything
                return;
            }
            
            // Exact, case-sensitive match on the name saved by GetFormatterItems; the first match
            // wins.
            ReadResult result = readResults.Find(R=> R.Name.Equals(_PrecisionVariableName));
            if (result == null)
            {
                _Log?.Error(String.Format("DynamicPrecisionFormatter::UpdateValues:Read Result doesn't contain a variable {0}", _PrecisionVariableName), LogType.Application);
                return;
            }

            int precisionValue = -1;
            // The value is parsed through its text: "3" gives 3, while "3.0" or a non-number
            // fails, is logged and leaves the stored precision unchanged.
            Boolean success = Int32.TryParse(result.GetValue().ToString(), out precisionValue);
            if (!success)
            {
                _Log?.Error("DynamicPrecisionFormatter::UpdateValues: Precision Value is not able to convert to integer type", LogType.Application);
                return;
            }

            //Check if we already have the existing value
            if (_PrecisionVariableValue == precisionValue)
            {
                return;
            }

            _PrecisionVariableValue = precisionValue;
            // The callback fires only on a real change, e.g. reads of 2, 2, 3 fire it for the
            // first 2 and for 3 only.
            _FormatterValueChanged(_Name);
        }

        /// <summary>
        /// Format Each type
        /// </summary>
        /// <param name="value"></param>
        /// <param name="precisionVariable"></param>
        /// <returns></returns>
        public override string Format(object value, string precisionVariable)
        {
            // The second parameter is only checked for being non-empty and written to the log; the
            // pattern actually used comes from the precision.
            String returnValue = String.Empty;
            if (value == null)
            {
                _Log?.Error(String.Format("DynamicPrecisionFormatter::Format:Failed to format dynamic precision variable. PrecisionVariable {0} value is Null"
                    ,precisionVariable), LogType.Application);
                return returnValue;
            }

            returnValue = value.ToString();
            if (String.IsNullOrEmpty(precisionVariable))
            {
                _Log?.Debug(String.Format("DynamicPrecisionFormatter::Format: Failed to format dynamic precision variable. PrecisionVariable {0} is Null or Empty"
                    , precisionVariable), LogType.Application);
                return returnValue;
            }

            if (_Device == null)
            {
                _Log?.Error(String.Format("DynamicPrecisionFormatter::Format: Failed to format dynamic precision variable. Device object for variable {0} is Null"
                    , precisionVariable), LogType.Application);
                return returnValue;
            }

            // For client devices the live data item is parsed on each call and overwrites the
            // value stored by UpdateValues; other devices use that stored value as is.
            if (_Device is IClientDevice)
            {
                if (_PrecisionVariable == null || _PrecisionVariable.Value == null)
                {
                    _Log?.Error("DynamicPrecisionFormatter::Format: Failed to format. Unable to get the precisionVariable and value", LogType.Application);
                    return returnValue;
                }

                bool success = Int32.TryParse(_PrecisionVariable.Value.ToString(), out _PrecisionVariableValue);
                if (!success)
                {
                    _Log?.Error(String.Format("DynamicPrecisionFormatter::Format: Failed to format. Value {0} is not able to convert to integer type"
                        , _PrecisionVariable.Value.ToString()), LogType.Application);
                    return returnValue;
                }
            }

            // For example a precision of 2 gives "0.00", while -1 gives empty and ends the
            // formatting here.
            string formatString = GetPrecision(_PrecisionVariableValue);
            if (String.IsNullOrEmpty(formatString))
            {
                _Log?.Error(String.Format("DynamicPrecisionFormatter::Format: Failed to to format dynamic precision variable. Format string for variable is Null or Empty"), LogType.Application);
                return returnValue;
            }

            // An empty result from FormatFloat is logged as a failure and returned as the empty
            // string itself, not the plain text.
            returnValue = DPIUtility.FormatFloat(value, formatString, _Log);
            if (String.IsNullOrEmpty(returnValue))
            {
                _Log?.Error(String.Format("DynamicPrecisionFormatter::Format: Failed to to format dynamic precision variable. Unable to format dynamic precision value for variable {0}"
                    , _PrecisionVariableName), LogType.Application);
                return returnValue;
            }

            return returnValue;
        }

        /// <summary>
        /// Maps a decimal count to a "0" pattern with that many places after the point: 0 to 4 map
        /// one to one, while 5 and above, and negatives other than -1, all give five places, e.g. 7
        /// yields "0.00000".
        /// </summary>
        private string GetPrecision(int precisionValue)
        {
            if (precisionValue == -1)
            {
                _Log?.Error("DynamicPrecisionFormatter::GetPrecision: Dynamic Precision value is not valid", LogType.Application);
                return String.Empty;
            }

            string returnValue = "0.00000";
            if (precisionValue == 0)
            {
                returnValue = "0";
            }
            else if (precisionValue == 1)
            {
                returnValue = "0.0";
            }
            else if (precisionValue == 2)
            {
                returnValue = "0.00";
            }
            else if (precisionValue == 3)
            {
                returnValue = "0.000";
            }
            else if (precisionValue == 4)
            {
                returnValue = "0.0000";
            }
            else
            {
                returnValue = "0.00000";
            }

            return returnValue;
        }

        #endregion PUBLIC METHODS      
    }
}
