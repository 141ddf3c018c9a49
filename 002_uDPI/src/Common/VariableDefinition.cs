/*
 * Holds the settings of one configuration variable as plain properties, each tagged by
 * ConfigXMLField with the name it is bound to. The constructor sets defaults first, so any value
 * the configuration leaves out keeps them: Source "Application", StorageType "Static", empty limit
 * strings, IsSort and IsCacheable false, and Expiry -1. Only Formatter computes anything, falling
 * back to the data type when no formatter is given. Every other member just stores what it is
 * assigned.
 */
using System;
using uDPI.Configuration;

namespace uDPI.Common {
    [Serializable]
    public class VariableDefinition : ConfigurationElement {

        /// <summary>
        /// This runs before any configured value is assigned, so these assignments are only
        /// defaults. Numeric members not set here, such as Length, MinValue and MaxValue, start at
        /// zero.
        /// </summary>
        public VariableDefinition() {
            Source = "Application";
            StorageType = "Static";
            LowerLimit = string.Empty;
            UpperLimit = string.Empty;
            IsSort = false;
            IsCacheable = false;
            // -1 is what Expiry reads when the configuration gives none.
            Expiry = -1;
        }

        /// <summary>
        /// Formatter reads this field directly rather than the virtual DataType property, so a
        /// subclass override of DataType does not change Formatter's fallback.
        /// </summary>
        private string _DataType;
        [ConfigXMLField("dataType")]
        public virtual string DataType {
            get { return _DataType; }
            set { _DataType = value; }
        }

        private int _Length;
        [ConfigXMLField("length")]
        public int Length {
            get { return _Length; }
            set { _Length = value; }
        }

        private string _SpecialUnit = null;
        [ConfigXMLField("specialUnit")]
        public string SpecialUnit {
            get { return _SpecialUnit; }
            set { _SpecialUnit = value; }
        }

        private string _DynamicPrecision = null;
        [ConfigXMLField("dynamicPrecision")]
        public string DynamicPrecision {
            get { return _DynamicPrecision; }
            set { _DynamicPrecision = value; }
        }

        private string _DisplayFormat = null;
        [ConfigXMLField("displayFormat")]
        public string DisplayFormat {
            get { return _DisplayFormat; }
            set { _DisplayFormat = value; }
        }

        private string _Formatter = null;
        [ConfigXMLField("formatter")]
        public string Formatter {
            // Returns the configured formatter, or the data type when none was set. For example,
            // with no formatter and dataType "Decimal" it yields "Decimal". The fallback is
            // evaluated on every read, so it follows later changes to DataType until a non-null
            // formatter is assigned, and assigning null restores it.
            get { return _Formatter ?? _DataType; }
            set { _Formatter = value; }
        }

        /// <summary>
        /// Both this initializer and the constructor set "Application".
        /// </summary>
        private string _Source = "Application";
        [ConfigXMLField("source")]
        public string Source {
            get { return _Source; }
            set { _Source = value; }
        }

        [ConfigXMLField("scalingFactor")]
        public string ScalingFactor {
            get;
            set;
        }

        [ConfigXMLField("operation")]
        public string Operation {
            get;
            set;
        }

        private string _Access;
        [ConfigXMLField("access")]
        public string Access {
            get { return _Access; }
            set { _Access = value; }
        }

        private string _Description = string.Empty;
        [ConfigXMLField("description")]
        public string Description {
            get { return _Description; }
            set { _Description = value; }
        }

        [ConfigXMLField("minValue")]
        public int MinValue {
            get;
            set;
        }

        [ConfigXMLField("maxValue")]
        public int MaxValue {
            get;
            set;
        }

        /// <summary>
        /// Unlike the integer MinValue and MaxValue, these limits are kept as strings and default
        /// to empty rather than null.
        /// </summary>
        [ConfigXMLField("upperLimit")]
        public string UpperLimit {
            get;
            set;
        }

        [ConfigXMLField("lowerLimit")]
        public string LowerLimit {
            get;
            set;
        }

        [ConfigXMLField("storageType")]
        public string StorageType {
            get;
            set;
        }

        [ConfigXMLField("isCacheable")]
        public bool IsCacheable {
            get;
            set;
        }

        [ConfigXMLField("expiry")]
        public long Expiry {
            get;
            set;
        }

        [ConfigXMLField("isExpired")]
        public bool IsExpired {
            get;
            set;
        }

        [ConfigXMLField("unit")]
        public string Unit {
            get;
            set;
        }

        [ConfigXMLField("enum")]
        public string Enum {
            get;
            set;
        }

        [ConfigXMLField("isSort")]
        public bool IsSort {
            get;
            set;
        }

        [ConfigXMLField("isEditable")]
        public bool IsEditable {
            get;
            set;
        }

        [ConfigXMLField("status")]
        public string Status {
            get;
            set;
        }

        [ConfigXMLField("defaultValue")]
        public string DefaultValue {
            get;
            set;
        }

        [ConfigXMLField("includeIf")]
        public string IncludeIf {
            get;
            set;
        }
    }
}
