using System;
using uDPI.Configuration;
using uDPI.Util;

namespace uDPI.Common
{
    [Serializable]
    public class RelationalVariableCollectionDefinition : ConfigurationElement
    {
    }

    [Serializable]
    public class EnumerationDefinition : ConfigurationElement
    {
        /*!The name of the item that will remember what value is belonged to it
         */
        private string _rememberableItem;

        [ConfigXMLField("rememberableItem")]
        public string RememberableItem
        {
            get { return _rememberableItem; }
            set { _rememberableItem = value; }
        }

        /// <summary>
        /// Get the EnumValue that matches the given Value
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public EnumItemDefinition GetItemMatchingValue(object value)
        {
            if (value == null)
                return null;
            EnumItemDefinition matchingEnumItem = null;
            foreach (EnumItemDefinition enumItem in this.Children)
            {
                if (enumItem.Value.ToString() == value.ToString())
                {
                    matchingEnumItem = enumItem;
                    break;
                }
            }
            return matchingEnumItem;
        }

        /// <summary>
        /// Gets the value associated with the definition item that is matching the given name.
        /// </summary>
        /// <param name="name">Name of the item to find</param>
        /// <returns>EnumValue</returns>
        public int GetItemValue(string name)
        {
            if (string.IsNullOrEmpty(name)) return -1;

            foreach (EnumItemDefinition enumItem in this.Children)
            {
                if (enumItem.Name == name)
                {
                    return Convert.ToInt32(enumItem.Value); 
                }
            }


            return -1;
        }

        /// <summary>
        /// Gets the string value associated with the definition item that is matching the given name.
        /// </summary>
        /// <param name="name">Name of the item to find</param>
        /// <returns>EnumValue</returns>
        public object GetItemValue(string name, string property)
        {
            string enumValue = string.Empty;

            foreach (EnumItemDefinition enumItem in this.Children)
            {
                if (enumItem.Name == name)
                {
                    enumValue = enumItem.Value;
                    break;
                }
            }
            return enumValue;
        }

        /// <summary>
        /// Get the EnumValue that matches the given name
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public EnumItemDefinition GetItemMatchingName(object value)
        {
            Guard.ArgumentNotNull(value, "value");

			foreach (EnumItemDefinition enumItem in this.Children) {
				if (enumItem.Name == value.ToString()) return enumItem;
			}

            return null;
        }

	}

    [Serializable]
    public class ConditionalEnumerationDefinition : EnumerationDefinition
    {
        /// <summary>
        /// Get the EnumValue that matches the given Value
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public EnumItemDefinition GetItemMatchingValue(object value)
        {
            if (value == null)
            {
                return null;
            }

            foreach (uDPI.Common.EnumGroupDefinition enumGroup in this.Children)
            {
                foreach (uDPI.Common.EnumItemDefinition enumItem in enumGroup.Children)
                {
                    if (enumItem.Value.ToString() == value.ToString())
                    {
                        return enumItem;
                    }
                }
            }

            return null;
        }
    }

    /// <summary>
    /// Configuration element definition for the EnumVariable
    /// </summary>
    [Serializable]
    public class EnumVariableDefinition : VariableDefinition
    {
    }

    [Serializable]
    public class ConditionalEnumVariableDefinition : VariableDefinition
    {
    }


    /// <summary>
    /// Configuration element definition for the SpecialEnumVariable
    /// Special Enum Variable will have the special list to refer to plus the value to be matched.
    /// We will have to explicitly specify the Special Enum name for each Enum Item and when we do
    /// the special enum definitions will get replaced with the desired special Enum definitions.
    /// </summary>
    [Serializable]
    public class SpecialEnumVariableDefinition : VariableDefinition
    {
    }


    /// <summary>
    /// Configuration Element definition for the UnitVariable
    /// </summary>
    [Serializable]
    public class UnitVariableDefinition : EnumVariableDefinition
    {
    }

    /// <summary>
    /// Configuration Element definition for the SpecialEnumVariable
    /// Special Enum Variable will have the special list to refer to plus the value to be matched.
    /// We will have to explicitly specify the Special Enum name for each Enum Item and when we do
    /// the special enum definitions will get replaced with the desired special Enum definitions.
    /// </summary>
    [Serializable]
    public class SpecialUnitVariableDefinition : UnitVariableDefinition
    {
    }

    /// <summary>
    /// Definition of a fixed unit variable.
    /// </summary>
    [Serializable]
    public class FixedUnitVariableDefinition : VariableDefinition
    {
        public FixedUnitVariableDefinition()
        {
            Source = "Application";
        }
    }

	#region Group Menu Configuration

	/// <summary>
	/// Configuration Element Definition for a feature that will be parsed
	/// and used to locate a FeatureWidget that maps to a View where the feature Data is presented.
	/// </summary>
	[Serializable]
	public class FeatureDefinition : ConfigurationElement
	{
		/// <summary>
		/// InstanceType is the Widget that represents the FeatureWidget in the presenter.
		/// </summary>
		[ConfigXMLField("instanceType")]
		public string InstanceType { get; set; }
	}

	#endregion

	/// <summary>
	/// Configuration Element Definition for an EnumItem
	/// </summary>
	[Serializable]
	public class EnumItemDefinition : ConfigurationElement {
		private string _Value;

		#region Constructor, Destructor

		public EnumItemDefinition()
		{
			PrefixLabel = string.Empty;
			Delimiter = string.Empty;
		}
		#endregion
		#region Properties
		///PrefixLabelID, e.g. "PT520_LABEL_PREFIX_MR_COLON"
		///It will be used to display the same name for temp unit, 
		///e.g. for "F", it displays Mr:
		///     for "C", it displays Mr.Là:
		///That means, we can display different label for the same d54 based on the d53.
		///It is not conditional name. We can not display (Mr:1) for "F" and (Mr:2) for "C"
		[ConfigXMLField("prefixLabel")]
		public string PrefixLabel { get; set; }
		[ConfigXMLField("includeIf")]
		public string IncludeIf { get; set; }
		///A value of 'int' enum item class
		[ConfigXMLField("value")]
		public string Value {
			get { return _Value; }
			set { _Value = value; }
		}
		[ConfigXMLField("Delimiter")]
		public string Delimiter { get; set; }

		[ConfigXMLField("specialEnumName")]
		public string SpecialEnumName {
			get { return _specialEnumName; }
			set { _specialEnumName = value; }
		}
		private string _specialEnumName;
		///If one enumDef item uses a <EnumItem> node,
		///and the next enumDef item uses a <EnumRef> node, then
		///AlternateName should be used as the input string for TranslateService
		///If <EnumRef> node follows <EnumItem> node, it has no influence.

		///\param LNG_UNIT_FT
		[ConfigXMLField("alternateName")]
		public string AlternateName { get; set; }
		[ConfigXMLField("visible")]
		public bool Visible { get; set; }
		[ConfigXMLField("imageSource")]
		public string ImageSource { get; set; }
		///1) 2) are used as navigation when we press UP or DOWN key at touch panel
		///This navigation is controlled and designed at XAML.
		///Navigation path is not fixed and should be modifiable and redesignable by
		///architects and developers of the GUI.
		///So they should provide [NavigationWidget] field on xml for navigation.

		///1) Case navigate vertically
		///NavigationWidget = "PT-500-BPG060/CharacterKeyGrid"
		
		///2) Case buildin into a grid and navigate()
		///NavigationWidget = "PTX641-001/Setup/EnumListWidget2"
		[ConfigXMLField("navigationWidget")]
		public string NavigationWidget { get; set; }
		#endregion
	}

	/// <summary>
	/// Config File Definition for the State
	/// </summary>
	public class StateDefinition : ConfigurationElement
	{
		#region Properties

		/// <summary>
		/// Defines the layer of the visual hierarchy that this state applies to.
		/// An element can only have one state for a specific priority.
		/// The default state has a priority == 0
		/// </summary>
		[ConfigXMLField("priority")]
		public int Priority { get; set; }
		#endregion
	}

	#region Variable Configuration

	[Serializable]
	public class BitItemDefinition : ConfigurationElement
	{
        /// <summary>
        /// Set the starting index for bitwise. This is the cut out size from the most significant bit
        /// </summary>
        [ConfigXMLField("index")]
		public int Index { get; set; }
        /// <summary>
        /// What is the overall size of the data after it's cut out
        /// </summary>
        [ConfigXMLField("length")]
		public int Length { get; set; }
		[ConfigXMLField("register")]
		public string Register { get; set; }
		
		/// <summary>
		/// This is not configurable and needs to be set at Runtime.
		/// As it gets the first Data that is obtained from the data access.
		/// </summary>
		public object Data { get; set; }

        /// <summary>
        /// Definition of the size of the byte.
        /// </summary>
	    public virtual Int32 Size
        {
	        get { return Length; }
        }
	}

	[Serializable]
	public class StateItemDefinition : ConfigurationElement
	{
		[ConfigXMLField("enumValue")]
		public Int32 EnumValue { get; set; }
	}
	
	[Serializable]
	public class ByteItemDefinition : BitItemDefinition
	{
		/// <summary>
		/// Definition of the size of the byte.
		/// </summary>
	    public override Int32 Size
        {
			get { return Length * 8; } 
		}
	}
	#endregion

	#region Operations.

	[Serializable]
	public class OperationDefinition : ConfigurationElement
	{
		[ConfigXMLField("includeIf")]
		public string IncludeIf { get; set; }
	}

	[Serializable]
	public class PopUpOperationDefinition : OperationDefinition
	{
		[ConfigXMLField("widget")]
		public string Widget { get; set; }

		public PopUpOperationDefinition()
		{
			Type = "uDPI.UI.Operations.PopupOperation, uDPI";
		}
	}

	[Serializable]
	public class MethodOperationDefinition : OperationDefinition
	{
		[ConfigXMLField("widget")]
		public string Widget { get; set; }

		public MethodOperationDefinition()
		{
			Type = "uDPI.UI.Operations.MethodOperation, uDPI";
		}
	}

	#endregion

	#region Device Configuration

	[Serializable]
	public class ChannelDefinition : ConfigurationElement
	{
		[ConfigXMLField("providerType")]
		public string ProviderType { get; set; }

		[ConfigXMLField("deviceFinderType")]
		public string DeviceFinderType { get; set; }

		[ConfigXMLField("deviceFinderDataSourceConfigurationPath")]
		public string DeviceFinderDataSourceConfigurationPath { get; set; }

		[ConfigXMLField("deviceFinderDataSourceType")]
		public string DeviceFinderDataSourceType { get; set; }

		[ConfigXMLField("deviceConnectorType")]
		public string DeviceConnectorType { get; set; }
	}

	[Serializable]
	public class DataSourcesDefinition : ConfigurationElement
	{
	}

	[Serializable]
	public class DataSourceDefinition : ConfigurationElement
	{
        [ConfigXMLField("configurationPath")]
        public string ConfigurationPath { get; set; }

        [ConfigXMLField("configurationType")]
        public string ConfigurationType { get; set; }

        [ConfigXMLField("uniqueIdType")]
        public string UniqueIdType { get; set; }

        [ConfigXMLField("readDelay")]
        public int ReadDelay { get; set; }

        [ConfigXMLField("writeDelay")]
        public int WriteDelay { get; set; }

        [ConfigXMLField("retryDelay")]
        public int RetryDelay { get; set; }
	}

    [Serializable]
    public class VariableConfigurationDefinition : ConfigurationElement
    {
        [ConfigXMLField("fdaConfigurationPath")]
        public string FDAConfigurationPath { get; set; }

        [ConfigXMLField("fdaConfigurationType")]
        public string FDAConfigurationType { get; set; }

    }

    [Serializable]
    public class UIConfigurationDefinition : ConfigurationElement
    {
        [ConfigXMLField("uiConfigurationPath")]
        public string UIConfigurationPath { get; set; }

        [ConfigXMLField("uiConfigurationType")]
        public string UIConfigurationType { get; set; }

        [ConfigXMLField("fdaConfigurationPath")]
        public string FDAConfigurationPath { get; set; }

        [ConfigXMLField("fdaConfigurationType")]
        public string FDAConfigurationType { get; set; }

        [ConfigXMLField("resourceDictionary")]
        public string ResourceDictionary { get; set; }

        [ConfigXMLField("theme")]
        public string Theme { get; set; }
    }

	[Serializable]
	public class DeviceDefinition : ConfigurationElement {
        public DeviceDefinition() {
            IsSimulation = true;
        }

		[ConfigXMLField("deviceType")]
		public string DeviceType { get; set; }

		[ConfigXMLField("simulation")]
		public bool IsSimulation { get; set; }

		[ConfigXMLField("minVersion")]
		public Int32 MinVersion { get; set; }

		[ConfigXMLField("maxVersion")]
		public Int32 MaxVersion { get; set; }

		[ConfigXMLField("version")]
		public string Version { get; set; }

		[ConfigXMLField("vendorCode")]
		public string VendorCode { get; set; }

		[ConfigXMLField("deviceTypeCode")]
		public string DeviceTypeCode { get; set; }

		[ConfigXMLField("vendor")]
		public string Vendor { get; set; }

		[ConfigXMLField("serialNumber")]
		public string SerialNumber { get; set; }

        [ConfigXMLField("imagePath")]
        public string ImagePath { get; set; }

        /// <summary>
        /// Configuration element that will provide the details of how to access data from the
        /// device Driver.
        /// </summary>
        public DataSourcesDefinition DataSources
        {
            get
            {
                if (ContainsElement("DataSources"))
                    return GetElement("DataSources") as DataSourcesDefinition;

                return null;
            }
        }

        /// <summary>
        /// Configuration element that lists the languages supported by the device.
        /// </summary>
        public ConfigurationElement SupportedLanguages
        {
            get
            {
                if (ContainsElement("SupportedLanguages"))
                    return GetElement("SupportedLanguages") as ConfigurationElement;

                return null;
            }
        }


        public DataSourceDefinition GetDataSource(string name)
        {
            Guard.ArgumentNotNullOrEmptyString(name, "name");

            DataSourcesDefinition dataSources = DataSources;
            if (dataSources != null && dataSources.ContainsElement(name))
                return dataSources.GetElement(name) as DataSourceDefinition;

            return null;
        }

        public VariableConfigurationDefinition VariableConfigurationDefinition
        {
            get
            {
                if (ContainsElement("VariableConfiguration"))
                    return GetElement("VariableConfiguration") as VariableConfigurationDefinition;

                return null;
            }
        }
        public UIConfigurationDefinition UIConfigurationDefinition
        {
            get
            {
                if (ContainsElement("UIConfiguration"))
                    return GetElement("UIConfiguration") as UIConfigurationDefinition;

                return null;
            }
        }
	}
	#endregion

	#region Monitor operation.

	[Serializable]
	public class GroupDefinition : ConfigurationElement
	{
		[ConfigXMLField("defaultPV1")]
		public string DefaultPV1 { get; set; }

		[ConfigXMLField("defaultPV2")]
		public string DefaultPV2 { get; set; }

		[ConfigXMLField("defaultPV3")]
		public string DefaultPV3 { get; set; }

		[ConfigXMLField("defaultRow2Column1PV")]
		public string DefaultRow2Column1PV { get; set; }

		[ConfigXMLField("defaultRow2Column2PV")]
		public string DefaultRow2Column2PV { get; set; }

		[ConfigXMLField("defaultRow2Column3PV")]
		public string DefaultRow2Column3PV { get; set; }

		[ConfigXMLField("defaultRow3Column1PV")]
		public string DefaultRow3Column1PV { get; set; }

		[ConfigXMLField("defaultRow3Column2PV")]
		public string DefaultRow3Column2PV { get; set; }

		[ConfigXMLField("defaultRow3Column3PV")]
		public string DefaultRow3Column3PV { get; set; }
	}

	[Serializable]
	public class GroupItemDefinition : ConfigurationElement
	{
		[ConfigXMLField("pv1Priority")]
		public string pv1Priority { get; set; }

		[ConfigXMLField("pv2Priority")]
		public string pv2Priority { get; set; }

		[ConfigXMLField("pv3Priority")]
		public string pv3Priority { get; set; }

		[ConfigXMLField("pv4Priority")]
		public string pv4Priority { get; set; }

		[ConfigXMLField("pv5Priority")]
		public string pv5Priority { get; set; }

		[ConfigXMLField("pv6Priority")]
		public string pv6Priority { get; set; }

		[ConfigXMLField("pv7Priority")]
		public string pv7Priority { get; set; }

		[ConfigXMLField("pv8Priority")]
		public string pv8Priority { get; set; }

		[ConfigXMLField("pv9Priority")]
		public string pv9Priority { get; set; }
	}

	[Serializable]
	public class PVUnitVariableDefinition : EnumVariableDefinition
	{
		public PVUnitVariableDefinition()
		{
			TypeOf = "PVUnitVariable";
		}
	}
	[Serializable]
	public class PVLabelVariableDefinition : EnumVariableDefinition
	{
	}

	[Serializable]
	public class PVVariableDefinition : EnumVariableDefinition
	{
	}

	#endregion

	/// <summary>
	/// Configuration Element Definition for the ItemDefinition
	/// </summary>
	[Serializable]
	public class ItemDefinition : ConfigurationElement {
	}

	/// <summary>
	/// Config File Definition for a task which is a unit of work we want to execute
	/// </summary>
	[Serializable]
	public class TaskDefinition : ConfigurationElement {
		[ConfigXMLField("priority")]
		public Int32 Priority { get; set; }
	}

	#region Up Down Generator
	/// <summary>
	/// Defintion of a group of up down operations.
	/// </summary>
	[Serializable]
	public class UpDownGroupDefinition : ConfigurationElement {
	}

	#endregion

	#region Expression

	/// <summary>
	/// The Expression definition base class.
	/// </summary>
	[Serializable]
	public class ExpressionDefinition : ConfigurationElement
	{
	}

	/// <summary>
	/// Expression that results in a Comparison of one variable to another.
	/// </summary>
	[Serializable]
	public class ComparisonExpressionDefinition : ExpressionDefinition
	{
        [ConfigXMLField("preCondition")]
        public object PreCondition { get; set; }

		[ConfigXMLField("varName")]
		public string VarName { get; set; }

		[ConfigXMLField("dependsOn")]
		public string DependsOn { get; set; }
	}

	[Serializable]
	public class EnumEqualExprDefinition : ComparisonExpressionDefinition {
	}

	/// <summary>
	/// The And Expression where we can define a sub statment wrapped in an And.
	/// </summary>
	[Serializable]
	public class AndExprDefinition : ExpressionDefinition
	{
	}

	/// <summary>
	/// The Or Expression where we can define a sub statment wrapped in an Or.
	/// </summary>
	[Serializable]
	public class OrExprDefinition : ExpressionDefinition
	{
	}

	#endregion

	#region VarValidation
	/// <summary>
	/// Conditional definition which specifies a variable name and a conditional definition
	/// under which that variable is valid.
	/// </summary>
	[Serializable]
	public class ConditionDefinition : ConfigurationElement
	{
		[ConfigXMLField("variableName")]
		public string variableName { get; set; }

		[ConfigXMLField("includeIf")]
		public string IncludeIf { get; set; }
	}

	/// <summary>
	/// Definition of a collection of enum groups, enables us to do Enum item narrowing
	/// </summary>
	[Serializable]
	public class EnumGroupsDefinition : ConfigurationElement
	{
	}

	/// <summary>
	/// Definition of an Enum Group, whose include statement must evaluate to true before
	/// the underline Enum List is presented.
	/// </summary>
	[Serializable]
	public class EnumGroupDefinition : ConfigurationElement
	{
		[ConfigXMLField("condition")]
		public string Condition { get; set; }
	}

	#endregion

	#region Validation

	[Serializable]
	public class ValidatorDefinition : ConfigurationElement
	{
        [ConfigXMLField("errorDescription")]
        public string ErrorDescription
        {
            get { return _ErrorDescription; }
            set { _ErrorDescription = value; }
        }

		private string _ErrorDescription = string.Empty;
	}

	/// <summary>
	/// We could get some other details such as:
	/// Level of inclusion, Minimun, Maximum.
	/// </summary>
	[Serializable]
	public class RangeValidatorDefinition : ValidatorDefinition
	{
		[ConfigXMLField("minValue")]
		public string MinValue { get; set; }

		[ConfigXMLField("maxValue")]
		public string MaxValue { get; set; }
	}

	/// <summary>
	/// Definition of a Dynamic range validator where the min or max value of a range 
	/// is dependent on another variable.
	/// </summary>
	[Serializable]
	public class DynamicRangeValidatorDefinition : ValidatorDefinition
	{
		[ConfigXMLField("dependsOn")]
		public string DependsOn { get; set; }
	}

	/// <summary>
	/// We could get some other details such as:
	/// MinLength, MaxLength.
	/// </summary>
	[Serializable]
	public class LengthValidatorDefinition : ValidatorDefinition
	{
		[ConfigXMLField("minLength")]
		public string MinLength { get; set; }

		[ConfigXMLField("maxLength")]
		public string MaxLength { get; set; }
	}

	/// <summary>
	/// We could get some regex details that will have to match.
	/// </summary>
	[Serializable]
	public class FormatValidatorDefinition : ValidatorDefinition
	{
		[ConfigXMLField("format")]
		public string Format { get; set; }
	}

	/// <summary>
	/// Range element that contains a dynamic range definition.
	/// </summary>
	[Serializable]
	public class DynamicRangeDefinition : ConfigurationElement
	{
		[ConfigXMLField("variableName")]
		public string VariableName { get; set; }
	}

	/// <summary>
	/// Range element that contains a dynamic range definition.
	/// </summary>
	[Serializable]
	public class RangeDefinition : ConfigurationElement
	{
		[ConfigXMLField("minValue")]
		public string MinValue { get; set; }

		[ConfigXMLField("maxValue")]
		public string MaxValue { get; set; }
	}
	#endregion

	#region Error

	/// <summary>
	/// <Error code="1" classification="NO_ERROR" messageID="LNG_Error_No_Error_List" />
	/// <Error code="2" classification="NO_ERROR" messageID="LNG_Error_No_Error_List" />
	/// <Error code="101" classification="ERROR" messageID="LNG_Over_Range" />
	/// <Error code="102" classification="WARNING" messageID="LNG_Over_Range" />
	/// <Error code="103" classification="WARNING" messageID="LNG_Over_Range_Hold" />
	/// <Error code="201" classification="NO_ERROR" messageID="LNG_Key_Press_Invalid" />
	/// <Error code="202" classification="NO_ERROR" messageID="LNG_Key_Data_Null" />
	/// </summary>
	[Serializable]
	public class ErrorDefinition : ConfigurationElement
	{
		[ConfigXMLField("code")]
		public Int32 Code { get; set; }

		[ConfigXMLField("classification")]
		public string Classification { get; set; }

		[ConfigXMLField("messageID")]
		public string MessageID { get; set; }
	}

	#endregion

	#region Print

	[Serializable]
	public class PrintDefinition : ConfigurationElement
	{
		[ConfigXMLField("id")]
		public string ID { get; set; }
	}
	[Serializable]
	public class PrintGroupDefinition : ConfigurationElement
	{
		[ConfigXMLField("includeIf")]
		public string IncludeIf { get; set; }
	}
	[Serializable]
	public class PrintItemDefinition : ConfigurationElement
	{
		[ConfigXMLField("includeIf")]
		public string IncludeIf { get; set; }
	}

	#endregion

	#region DownloadDatabase

	[Serializable]
	public class DtmVersionInformation : ConfigurationElement {
		[ConfigXMLField("vendor")]
		public string Vendor { get; set; }

		[ConfigXMLField("version")]
		public string Version { get; set; }

		[ConfigXMLField("descriptor")]
		public string Descriptor { get; set; }

		[ConfigXMLField("date")]
		public string Date { get; set; }
	}
    public class ExportItemDefinition : ConfigurationElement
    {
		[ConfigXMLField("id")]
		public string ID { get; set; }

	}
    [Serializable]
    public class PropertyDefinition : ConfigurationElement {
        private string _Value;
        /// <summary>
        /// There are many different names of properties.
        /// </summary>
		[ConfigXMLField("value")]
		public string Value {
            get { return _Value; }
            set { _Value = value; }
        }
    }
	public class LanuguageDefinition : ConfigurationElement
	{
		[ConfigXMLField("id")]
		public string ID { get; set; }
	}
	#endregion
}
