/*
 * Describes one configured screen control: its position, size, fonts, colours, alignment, data
 * binding, enabling conditions and action. Each property is tagged with ConfigXMLField and the
 * name of its XML attribute, and the constructor supplies defaults for anything left unset. Most
 * properties just store what they are given, but a few derive values: DataItem and Action fall
 * back to Name when unset, and Top never goes below 20. Name itself comes from the base class and
 * is preset to "Layout".
 */
namespace uDPI.Common
{
    using System;
    using uDPI.Configuration;

    /// <summary>
    /// Describes the control definition configured in the xml file
    /// </summary>
    [Serializable]
    public class ControlDefinition : ConfigurationElement
    {
        /// <summary>
        /// These defaults make a control enabled, visible and one span wide, with no prepend or
        /// append, showing its title and unit, and docked "None". String items start empty rather
        /// than null.
        /// </summary>
        public ControlDefinition()
        {
            Enabled = true;
            Visible = true;
            LazyLoad = false;
            Prepend = 0;
            Span = 1;
            Append = 0;
            IsLast = false;
            NoTitle = false;
            DefaultUnit = string.Empty;
            // DataItem is stored as empty, so its getter keeps returning Name until a non-empty
            // value is assigned.
            DataItem = string.Empty;
            UnitItem = string.Empty;
            LabelItem = string.Empty;
            Enumeration = string.Empty;
            EnableIf = string.Empty;
            ShowUnit = true;
            // Dock is text defaulting to "None", alongside a separate IsDockFill flag that starts
            // false.
            Dock = "None";
            IsDockFill = false;
            Bold = false;
            PrefixLabel = string.Empty;
            Delimiter = string.Empty;
            Scroll=false;
            // Name is set last, but the constructor never reads it. DataItem and Action read it
            // each time their getters run, so a later change to Name changes them too.
            Name="Layout";
            IsDynamic = true;
        }
        
        #region "ConfigurationElement Definition"

        private string _BackColor;
        [ConfigXMLField("backColor")]
        public string BackColor
        {
            get { return _BackColor; }
            set { _BackColor = value; }
        }

        /// <summary>
        /// -1 is the default height until a value is set. Width, LabelWidth and MinWidth share the
        /// same default, while MaxWidth and MaxLength start at 0.
        /// </summary>
        protected int _Height = -1;
        [ConfigXMLField("height")]
        public int Height
        {
            get { return _Height; }
            set { _Height = value; }
        }      

        private string _DisplayFormat;
        [ConfigXMLField("displayFormat")]
        public string DisplayFormat
        {
            get { return _DisplayFormat; }
            set { _DisplayFormat = value; }
        }

        private string _Formatter;
        [ConfigXMLField("formatter")]
        public string Formatter
        {
            get { return _Formatter; }
            set { _Formatter = value; }
        }

        private string _ErrorDescription = string.Empty; //ErrorDescription should not contains special char "null" by default
        [ConfigXMLField("errorDescription")]
        public string ErrorDescription
        {
            get { return _ErrorDescription; }
            set { _ErrorDescription = value; }
        }

        private string _Description = string.Empty; //Description should not contains special char "null" by default
        [ConfigXMLField("description")]
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        private string _Access;
        [ConfigXMLField("access")]
        public string Access
        {
            get { return _Access; }
            set { _Access = value; }
        }

        /// <summary>
        /// ElementIndex, like the other auto-properties the constructor leaves alone, starts at the
        /// type default: 0, false or null.
        /// </summary>
        [ConfigXMLField("elementIndex")]  
        public int ElementIndex
        {
            get;set;
        }

        private int _Minwidth = -1;
        [ConfigXMLField("minwidth")]
        public int MinWidth
        {
            get { return _Minwidth; }
            set { _Minwidth = value; }
        }

        private int _maxwidth = 0;
        [ConfigXMLField("maxwidth")]
        public int MaxWidth
        {
            get { return _maxwidth; }
            set { _maxwidth = value; }
        }

        private bool _IsDefault = false;
        [ConfigXMLField("isDefault")]
        public bool IsDefault
        {
            get { return _IsDefault; }
            set { _IsDefault = value; }
        }

        private int _maxLength = 0;
        [ConfigXMLField("maxLength")]
        public int MaxLength
        {
            get { return _maxLength; }
            set { _maxLength = value; }
        }

        [ConfigXMLField("tabIndent")]
        public int TabIndent
        {get;set;
        }

        [ConfigXMLField("noTitle")]
        public bool NoTitle
        {
            get;
            set;
        }
      
        [ConfigXMLField("toolTip")]
        public string ToolTip
        {
            get;set;
        }

        [ConfigXMLField("textAlignment")]
        public string TextAlignment
        {
            get;set;
        }

        [ConfigXMLField("verticalAlignment")]
        public string VerticalAlignment
        {
            get;set;
        }
              
        [ConfigXMLField("horizontalAlignment")]
        public string HorizontalAlignment
        {
            get;set;
        }        
      
        [ConfigXMLField("scroll")]
        public bool Scroll
        {
            get;set;
        }        
       
        [ConfigXMLField("navigationEvent")]
        public bool NavigationEvent
        {
            get;set;
        }        
      
        protected int _Width = -1;
        [ConfigXMLField("width")]
        public int Width
        {
            get { return _Width; }
            set { _Width = value; }
        }        
   
        protected int _LabelWidth = -1;
        [ConfigXMLField("labelwidth")]
        public int LabelWidth
        {
            get { return _LabelWidth; }
            set { _LabelWidth = value; }
        }        
      
        protected string _Margin = string.Empty;
        [ConfigXMLField("margin")]
        public string Margin
        {
            get { return _Margin; }
            set { _Margin = value; }
        }        
  
        /// <summary>
        /// Left starts at 5 and Top at 20, and neither is assigned in the constructor.
        /// </summary>
        protected int _left = 5;
        [ConfigXMLField("left")]
        public int Left
        {
            get { return _left; }
            set { _left = value; }
        }        
  
        protected int _top = 20;
        [ConfigXMLField("top")]
        public int Top
        {
            get { return _top; }
            // The setter clamps values below 20 up to 20, so setting 5 stores 20 while 35 is kept.
            // The field's default is already 20.
            set { if (value < 20)_top = 20; else _top = value; }
        }
      
        private string _halign = string.Empty;
        [ConfigXMLField("halign")]
        public string Halign
        {
            get { return _halign; }
            set { _halign = value; }
        }        
      
        private string _valign = string.Empty;
        [ConfigXMLField("valign")]
        public string Valign
        {
            get { return _valign; }
            set { _valign = value; }
        }        
      
        private string _DataItem;
        [ConfigXMLField("dataItem")]
        public string DataItem
        {
            get 
            {
                // An empty string counts as unset here, which is the state the constructor leaves.
                // So a control named "Speed" with no dataItem reads "Speed".
                if (!string.IsNullOrEmpty(_DataItem))
                {
                    return _DataItem;
                }
                else
                    return Name; //If DataItem is not defined use name as default. Only for Control.
            }
            set { _DataItem = value; }
        }

        /// <summary>
        /// Enabled gets true both from this field default and from the constructor.
        /// </summary>
        private bool _Enabled = true;
        [ConfigXMLField("enabled")]
        public bool Enabled
        {
            get { return _Enabled; }
            set { _Enabled = value; }
        }

        /// <summary>
        /// Visible is an auto-property, so it is the constructor, not a field default, that makes
        /// it true. Italic and Underline are never set there and start false.
        /// </summary>
        [ConfigXMLField("visible")]
        public bool Visible
        {
            get;set;
        }   

        [ConfigXMLField("italic")]
        public bool Italic
        {
            get;set;
        }        
   
        [ConfigXMLField("underline")]
        public bool Underline
        {
            get;set;
        }        
   
        [ConfigXMLField("bold")]
        public bool Bold
        {
            get;set;
        }
    
        [ConfigXMLField("showUnit")]
        public bool ShowUnit
        {
            get;set;
        }     
      
        [ConfigXMLField("enumeration")]
        public string Enumeration
        {
            get;set;
        }        
  
        [ConfigXMLField("unitItem")]
        public string UnitItem
        {
            get;set;
        }        

        [ConfigXMLField("labelItem")]
        public string LabelItem
        {
            get;set;
        }        
      
        [ConfigXMLField("defaultUnit")]
        public string DefaultUnit
        {
            get;set;
        }        
    
        [ConfigXMLField("enableIf")]
        public string EnableIf
        {
            get;set;
        }        
  
        [ConfigXMLField("includeIf")]
        public string IncludeIf
        {
            get;set;
        }        

        [ConfigXMLField("prefixLabel")]
        public string PrefixLabel
        {
            get;set;
        }        
      
        /// <summary>
        /// Its attribute name starts with a capital D, unlike the other attribute names here.
        /// </summary>
        [ConfigXMLField("Delimiter")]
        public string Delimiter
        {
            get;set;
        }        
     
        [ConfigXMLField("isDockFill")]
        public bool IsDockFill
        {
            get;set;
        }        
   
        [ConfigXMLField("dock")]
        public string Dock
        {
            get;set;
        }        
      
        [ConfigXMLField("lazyLoad")]
        public bool LazyLoad
        {
            get;set;
        }
      
        /// <summary>
        /// Span defaults to 1 in the constructor, while Prepend and Append default to 0.
        /// </summary>
        [ConfigXMLField("span")]
        public int Span
        {
            get;set;
        }        
     
        [ConfigXMLField("prepend")]
        public int Prepend
        {
            get;set;
        }
       
        [ConfigXMLField("append")]
        public int Append
        {
            get;set;
        }        

        [ConfigXMLField("isLast")]
        public bool IsLast
        {
            get;set;
        }        
     
        private string _BindableItemName = string.Empty;
        /// <summary>
        /// The property is named BinadableItemName, while the field and the XML attribute use
        /// bindableItemName.
        /// </summary>
        [ConfigXMLField("bindableItemName")]
        public string BinadableItemName
        {
            get { return _BindableItemName; }
            set { _BindableItemName = value; }
        }

        [ConfigXMLField("row")]
        public int Row
        {
            get;set;
        }

        [ConfigXMLField("column")]
        public int Column
        {
            get;set;
        }

        private bool _autoWrite = false;
        [ConfigXMLField("autoWrite")]
        public bool AutoWrite
        {
            get { return _autoWrite; }
            set { _autoWrite = value; }
        }

        private string _groupName;
        [ConfigXMLField("groupName")]
        public string GroupName
        {
            get { return _groupName; }
            set { _groupName = value; }
        }

        [ConfigXMLField("background")]
        public string Background
        {
            get;
            set;
        }

        [ConfigXMLField("foreground")]
        public string Foreground
        {
            get;
            set;
        }

        private bool _isImageRadioButton = false;
        [ConfigXMLField("isImageRadioButton")]
        public bool IsImageRadioButton
        {
            get { return _isImageRadioButton; }
            set { _isImageRadioButton = value; }
        }
        [ConfigXMLField("minimum")]
        public string Minimum
        {
            get;
            set;
        }

        [ConfigXMLField("maximum")]
        public string Maximum
        {
            get;
            set;
        }

        /// <summary>
        /// Interval is text and starts as "1". Minimum and Maximum have no default and stay null
        /// unless assigned.
        /// </summary>
        private string _Interval = "1";
        [ConfigXMLField("interval")]
        public string Interval
        {
            get
            {
                return _Interval;
            }
            set
            {
                _Interval = value;
            }
        }

        private string _Action;
        [ConfigXMLField("action")]
        public string Action
        {
            get
            {
                // Unlike DataItem, only null falls back to Name. A control named "Save" whose
                // Action was never assigned reports "Save", but one given an empty string reports
                // an empty string.
                if (_Action == null)
                    return Name;
                else
                    return _Action;
            }
            set
            {
                _Action = value;
            }
        }

        [ConfigXMLField("actionType")]
        public string ActionType
        {
            get;
            set;
        }

        [ConfigXMLField("alertMessage")]
        public string AlertMessage
        {
            get;
            set;
        }

        [ConfigXMLField("preCondition")]
        public string PreCondition
        {
            get;
            set;
        }
        /// <summary>
        /// The constructor sets IsDynamic to true, so it is false only when explicitly assigned
        /// false.
        /// </summary>
        [ConfigXMLField("isDynamic")]
        public bool IsDynamic
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// Overrides the base Initialize hook with no work; all defaults come from the constructor
        /// and the field initializers.
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
