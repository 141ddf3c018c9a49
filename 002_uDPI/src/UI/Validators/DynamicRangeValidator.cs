/*
 * Checks a number against a range that is chosen at run time by another value read from the
 * device. GetValidatorItems reads the dynamic range section of the device configuration. It
 * indexes the range definitions by element or condition name and returns the device variables
 * those ranges depend on. The caller reads those variables and hands the results to UpdateValues.
 * IsValid then finds the element named by DependsOn and picks the controlling variable, either
 * directly or through the first condition that matches the device feature set. It uses that
 * variable's current value as the name of a range and checks the parsed number against that
 * range's bounds, so the calls must run in the order GetValidatorItems, UpdateValues, IsValid.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using uDPI.Device;
using uDPI.Common;
using uDPI.Log;
using uDPI.Configuration;
using uDPI.DataTypes;
using uDPI.Util;

namespace uDPI.UI.Validators
{
    public class DynamicRangeValidator:ValidatorBase
    {
        /// <summary>
        /// Latest values of the variables requested by GetValidatorItems. IsValid looks up the
        /// controlling variable here by name.
        /// </summary>
        private DpiList<ReadResult> _ReadResults;
        /// <summary>
        /// Set only by GetValidatorItems. While it is null, IsValid returns false.
        /// </summary>
        private Section _DynamicRangeSection = null;
        private string _DynamicRangeSectionName = "dynamicRangeSection";

        // Key : dynamicRange Element name, value : List of RangeDefinitions
        Dictionary<string, List<RangeDefinition>> _DynamicRangeMap = null;

        // Key : conditional Definition Name, value : List of RangeDefinitions
        Dictionary<string, List<RangeDefinition>> _ConditionalDynamicRangeMap = null;

        DynamicRangeValidatorDefinition _DynamicRangeValidatorDefn = null;


        /// <summary>
        /// ITypedValidator implementation
        /// </summary>
        public DynamicRangeValidator(ValidatorDefinition validatorDefn, IClientDevice device,ILogger logger)
            : base(validatorDefn, device,logger)
        {
            // The as-cast leaves the definition null for any other definition type, and IsValid
            // then returns false.
            _DynamicRangeValidatorDefn = validatorDefn as DynamicRangeValidatorDefinition;
        }

        public override ValidatorDefinition Definition
        {
            get
            {
                return _DynamicRangeValidatorDefn;
            }
            set
            {
                _DynamicRangeValidatorDefn = value as DynamicRangeValidatorDefinition;
            }
        }

        public override DpiList<ReadSpecifier> GetValidatorItems()
        {
            // Both maps are rebuilt on every call, so no definitions carry over from an earlier
            // call.
            _DynamicRangeMap = new Dictionary<string, List<RangeDefinition>>();
            _ConditionalDynamicRangeMap = new Dictionary<string, List<RangeDefinition>>();

            // A null return here means no variables are requested at all.
            if (_Device == null || _Device.FDADeviceConfiguration == null)
            {
                _Log.Error("DynamicRangeValidator::InitializeValidator: Failed to initialize validator. Device or FDADeviceConfiguration is Null", LogType.Application);
                return null;
            }

            _DynamicRangeSection = _Device.FDADeviceConfiguration.GetSection(_DynamicRangeSectionName);
            DpiList<ReadSpecifier> readSpecifiers = new DpiList<ReadSpecifier>();

            foreach (DynamicRangeDefinition dynamicRange in _DynamicRangeSection.Children)
            {
                if (dynamicRange == null)
                {
                    _Log.Error("DynamicRangeValidator::InitializeValidator: Failed to initialize validator. Failed to get Dynamic Range definition in Dynamic range section", LogType.Application);
                    continue;
                }

                // An element without its own variable is conditional: its children are conditions,
                // and each condition names its own variable and holds its own ranges.
                if (string.IsNullOrEmpty(dynamicRange.VariableName))
                {
                    // Get Sub DynamicRangeDefinitions if the Parent Dynamic range Definition is Conditional
                    foreach (ConditionDefinition condition in dynamicRange.Children)
                    {
                        if (condition == null)
                        {
                            _Log.Error(string.Format("DynamicRangeValidator::InitializeValidator: Failed to initialize validator. Failed to get Condition Definition in Dynamic range definition for variable {0}", dynamicRange.VariableName), LogType.Application);
                            continue;
                        }

                        if (!string.IsNullOrEmpty(condition.variableName))
                        {
                            //since variable read from fda.cqt in variable set, support with single variable.we need to get readspecifier from sub condition.
                            var readSpec = readSpecifiers.Find(I => I.Name.Equals(condition.variableName));
                            // Each variable is requested only once, even when several elements or
                            // conditions share it.
                            if (readSpec == null)
                            {
                                readSpecifiers.Add(new ReadSpecifier(condition.variableName));
                            }
                        }

                        List<RangeDefinition> rangeList = new List<RangeDefinition>();
                        foreach (RangeDefinition range in condition.Children)
                        {
                            if (range == null)
                            {
                                _Log.Error(string.Format("DynamicRangeValidator::InitializeValidator: Failed to initialize validator. Failed to get Range Definition in Condition definition for variable {0}", dynamicRange.VariableName), LogType.Application);
                                continue;
                            }
                            rangeList.Add(range);
                        }

                        //since variable read from fda.cqt in variable set, support with single variable
                        if (!_ConditionalDynamicRangeMap.ContainsKey(condition.Name))
                        {
                            // Reached only for the first condition with a given name, so the
                            // ranges of any later condition with the same name are dropped.
                            _ConditionalDynamicRangeMap[condition.Name] = rangeList;
                        }
                    }
                }
                else
                {
                    List<RangeDefinition> rangeList = new List<RangeDefinition>();
                    // Get DynamicRangeDefinitions from Dynamic Range Definition
                    // Get read specifier for the named variable dynamicRange.VariableName
                    var readSpec = readSpecifiers.Find(I => I.Name.Equals(dynamicRange.VariableName));

                    if (readSpec == null)
                    {
                        readSpecifiers.Add(new ReadSpecifier(dynamicRange.VariableName));
                    }

                    foreach (RangeDefinition range in dynamicRange.Children)
                    {
                        if (range == null)
                        {
                            _Log.Error(string.Format("DynamicRangeValidator::InitializeValidator: Failed to initialize validator. Failed to get Range Definition in Condition definition for variable {0}", dynamicRange.VariableName), LogType.Application);
                            continue;
                        }

                        rangeList.Add(range);
                    }

                    // Keyed by element name, which IsValid later looks up through DependsOn. The
                    // first element with a given name wins.
                    if (!_DynamicRangeMap.ContainsKey(dynamicRange.Name))
                    {
                        _DynamicRangeMap[dynamicRange.Name] = rangeList;
                    }
                }
            }
            
            // Example: a plain element on variable A and a conditional element whose conditions
            // use A and B yield read specifiers for A and B, each listed once.
            return readSpecifiers;
        }

        public override void UpdateValues(DpiList<ReadResult> readResults)
        {
            // Keeps the list reference as given. IsValid uses whatever this list holds when it
            // runs.
            _ReadResults = readResults;
        }

        public override bool IsValid(object value)
        {
            bool valid = false;
            string variableName = string.Empty;
            object rangeValue = null;

            if (value == null || _Device == null)
            {
                _Log.Error("DynamicRangeValidator::isValid: Failed to validate. value or Device is Null", LogType.Application);
                return valid;
            }

            if (_DynamicRangeValidatorDefn == null)
            {
                _Log.Error(string.Format("DynamicRangeValidator::isValid: Failed to validate. Dynamic range validator definition is Null for value {0}", value.ToString()), LogType.Application);
                return valid;
            }

            // Name of the dynamic range element that governs this field.
            string dependsOn = _DynamicRangeValidatorDefn.DependsOn;
            if (string.IsNullOrEmpty(dependsOn))
            {
                _Log.Error(string.Format("DynamicRangeValidator::isValid: Failed to validate. dependsOn attribute is null or empty for value {0}", value.ToString()), LogType.Application);
                return valid;
            }

            if (_DynamicRangeSection == null)
            {
                _Log.Error(string.Format("DynamicRangeValidator::isValid: Failed to validate. Dynamic Range Section is Null for value {0}", value.ToString()), LogType.Application);
                return valid;
            }

            bool isConditionalDynamicRangeDefinition = false;
            rangeValue = null;
            // GetElement finds the element by the DependsOn name. A missing element, or one that
            // is not a dynamic range definition, makes validation fail.
            DynamicRangeDefinition dynamicRangeDef = _DynamicRangeSection.GetElement(dependsOn) as DynamicRangeDefinition;

            if (dynamicRangeDef == null)
            {
                _Log.Error(string.Format("DynamicRangeValidator::isValid: Failed to validate. Failed to typecast Dynamic range section element to Dynamic range defintion for value {0}", value.ToString()), LogType.Application);
                return valid;
            }

            // Check if we are operating on Conditional Dynamic Range Definition
            variableName = dynamicRangeDef.VariableName;

            string conditionName = string.Empty;

            // For a conditional element, the first condition whose IncludeIf matches the device
            // feature set supplies both the variable and the condition name. If no condition
            // matches, both stay empty.
            if (string.IsNullOrEmpty(variableName))
            {
                isConditionalDynamicRangeDefinition = true;
                foreach (ConditionDefinition condition in dynamicRangeDef.Children)
                {
                    if (condition == null)
                    {
                        _Log.Error(string.Format("DynamicRangeValidator::isValid: Failed to validate. Failed to get Condition Definition in Dynamic range definition for variable {0}", variableName), LogType.Application);
                        continue;
                    }

                    //For Criteria element
                    if (_Device.IsFeatureSetMatch(condition.IncludeIf))
                    {
                        variableName = condition.variableName;
                        conditionName = condition.Name;
                        break;
                    }
                }
            }

            // _ReadResults comes from UpdateValues, which must have run before this.
            ReadResult variable = _ReadResults.Find(R => R.Name.Equals(variableName));

            if (variable == null)
            {
                _Log.Error(string.Format("DynamicRangeValidator::isValid: Failed to validate, variable is null for variableName {0}", variableName), LogType.Application);
                return false;
            }

            // The variable's value is not compared as a number. Its text names the range to use.
            rangeValue = variable.GetValue();

            if (rangeValue == null)
            {
                _Log.Error(string.Format("DynamicRangeValidator::isValid: Failed to validate.Range value is Null for variable {0}", variableName), LogType.Application);
                return false;
            }

            List<RangeDefinition> rangeDefinitions = null;

            // Conditional ranges are used only when a condition matched. With no match,
            // conditionName is empty and the plain map is searched under dependsOn instead.
            if (isConditionalDynamicRangeDefinition && !string.IsNullOrEmpty(conditionName))
            {
                if (_ConditionalDynamicRangeMap != null && _ConditionalDynamicRangeMap.ContainsKey(conditionName))
                {
                    rangeDefinitions = _ConditionalDynamicRangeMap[conditionName];
                }
            }
            else
            {
                if (_DynamicRangeMap != null && _DynamicRangeMap.ContainsKey(dependsOn))
                {
                    rangeDefinitions = _DynamicRangeMap[dependsOn];
                }
            }

            if (rangeDefinitions == null)
            {
                _Log.Error(string.Format("DynamicRangeValidator::isValid: Failed to validate.Range Definition is Null for Condition Name {0} and Variable Name {1}", conditionName, variableName), LogType.Application);

                return valid;
            }

            // Example: the controlling variable reads 2, so the range named "2" is chosen. If that
            // range has MinValue 0 and MaxValue 100, an input of "45.5" is checked against 0 to
            // 100. Names are compared exactly and case-sensitively, so a value rendered as "2.0"
            // would not select "2".
            RangeDefinition rangeDefinition = rangeDefinitions.Where(p => String.Equals(p.Name, rangeValue.ToString())).FirstOrDefault();

            if (rangeDefinition == null)
            {
                _Log.Error(string.Format("DynamicRangeValidator::isValid: Failed to validate.Failed to typecast as range definition for Condition Name {0} and Variable Name {1}", conditionName, variableName), LogType.Application);

                return valid;
            }

            float floatValue = 0;
            // Single.TryParse follows current-culture rules, so the accepted decimal separator
            // depends on the machine's settings.
            if (!Single.TryParse(value.ToString(),out floatValue))
            {
                _Log.Error(string.Format("DynamicRangeValidator::isValid: Failed to validate. Value {0} is not able to convert to float type", value.ToString()), LogType.Application);
                return valid;
            }

            /// Now Get the min Range and max Range values from range defintion and compare with incoming value 
            valid = ValueComparer.IsValueWithInRange<float>(floatValue, rangeDefinition.MinValue, rangeDefinition.MaxValue);
            return valid;
        }
    }
}
