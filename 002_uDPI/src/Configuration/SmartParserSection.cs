/*
 * Builds a tree of configuration elements from one section of configuration XML. Each child tag
 * becomes an object whose type is looked up in the configurationElementTypeSection section, and
 * its XML attributes are copied onto properties marked with ConfigXMLFieldAttribute. Process
 * registers the section in the configuration if it is not there yet, records the section's reader
 * depth and hands the reader to Parse. Parse walks every start element and picks each new node's
 * parent by climbing from the last created element until it finds one shallower than the reader.
 * Tags add, refine and remove create, update or delete a named child, insert places an element
 * taken from templateSection, and any other tag name is itself used as the type key, with
 * AddElementToParent choosing the position from the element's InsertAtBeginning, InsertAtEnd,
 * InsertAfter and InsertBefore settings.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using uDPI.Util;
using uDPI.Log;

namespace uDPI.Configuration
{
    /**
     * special type of section which can parse children section in a flexible way. 
     * With smartparser section we can configure the children defined inside the section 
     * in any order and also we can use  optional tags such as <![CDATA[_add_, _insert_, _remove_ and _refine_]]> 
     * 
     * All DPI uses the SmartParserSection to parse the Device specific actions configuration file. 
     */
    public class SmartParserSection : Section
    {

        /**
         * to use reflection on fast way this map stores the Type and its properties. Incase if Type is not present 
         * it would provide address of Property cache (a seperate map contains property informations including property name)
         */
        protected Dictionary<Type , Dictionary<string, PropertyInfo>> _TypePropertyDictionary = null;

        /// <summary>
        /// Logger used for this class's own messages; the same logger is also handed to the base
        /// constructor.
        /// </summary>
        protected ILogger _Log = null;


        /** default constructor that takes name of the section, configuration that contains it and logger pointer */
        public SmartParserSection(string name, IConfiguration configuration, ILogger logger)
            : base(name, configuration, logger)
        {
            _Log = logger;

            // Starts empty and is filled lazily by ExtractElementDefinition, with one inner map
            // per element Type keyed by XML attribute name. It lives as long as this section, so
            // later elements of the same type skip the reflection scan for attributes already
            // seen.
            _TypePropertyDictionary = new Dictionary<Type, Dictionary<string, PropertyInfo>>();
        }

        /** creates the configuration element of specified type */
        private IConfigurationElement CreateElementDefinition(string typeOf)
        {

            // Returned as null when typeOf is empty, when Activator.CreateInstance throws, or when
            // the created object does not implement IConfigurationElement.
            IConfigurationElement configurationElement = null;

            Guard.StringNotNullOrEmpty(typeOf, "typeOf");

            if (string.IsNullOrEmpty(typeOf))
            { _Log.Error("SmartParserSection :: CreateElementDefinition : Failed to create Element Definition, Argument is null" , LogType.Application); return configurationElement; }

            // The class for each element is resolved through a separate section named
            // configurationElementTypeSection, whose elements map a typeof key to an
            // ElementTypeDefinition carrying the TargetType to instantiate.
            Section configurationElementTypeSection = this._Configuration.GetSection("configurationElementTypeSection");

            if (configurationElementTypeSection == null)
                _Log.Error(string.Format("SmartParserSection :: CreateElementDefinition : Could not find configurationElementTypeSection section in the configuration file for the type {0}", typeOf) , LogType.Application);

            if (!(configurationElementTypeSection.ContainsElement(typeOf)))
                _Log.Error(string.Format("SmartParserSection :: CreateElementDefinition : Could not find typeof attribute definition for the {0} element", typeOf) , LogType.Application);

            ElementTypeDefinition elementMap = configurationElementTypeSection.GetElement(typeOf) as ElementTypeDefinition;

            if (elementMap == null)
                _Log.Error(string.Format("SmartParserSection :: CreateElementDefinition : Could not find element definition for the {0} element", typeOf), LogType.Application);

            if (elementMap.TargetType == null)
                _Log.Error(string.Format("SmartParserSection :: CreateElementDefinition : Could not find class definition for the {0} element", typeOf), LogType.Application);
            try
            {
                // Activator.CreateInstance(Type) needs a public parameterless constructor on
                // TargetType, and the as cast gives null for an object that is not an
                // IConfigurationElement.
                configurationElement = Activator.CreateInstance(elementMap.TargetType) as IConfigurationElement;
            }
            catch (Exception e)
            {
                // A constructor exception, or a missing parameterless constructor, is logged and
                // turned into a null result instead of propagating to Parse.
                _Log.Exception("SmartParserSection :: CreateElementDefinition : Failed to create Configuration Element", e, LogType.Application);
                return configurationElement;
            }

            return configurationElement;
        }
        
        /** extracts definition for the specified configuration element */
        private void ExtractElementDefinition(ConfigXmlReader configXmlReader, IConfigurationElement configurationElement)
        {
            Guard.ArgumentNotNull(configXmlReader, "configXmlReader");
            Guard.ArgumentNotNull(configurationElement, "configurationElement");

            if (configXmlReader == null || configurationElement == null)
            { _Log.Error("SmartParserSection :: ExtractElementDefinition : Failed to extract element definition, Argument is null", LogType.Application); return; }

            // The runtime type, not the interface, selects the cache entry, so two element classes
            // that use the same attribute names keep separate property maps.
            Type type = configurationElement.GetType();

            if (type == null)
            { _Log.Error("SmartParserSection :: ExtractElementDefinition : Failed to retrieve the Type for configuration element " + configurationElement.Name, LogType.Application); return; }

            // Only the attributes of the current start tag are visited; a tag with no attributes
            // leaves every property at its existing value.
            if (configXmlReader.MoveToFirstAttribute())
            {
                do
                {
                    // The inner map for a type is created on first use, so the cache only grows
                    // with the types that are actually parsed.
                    if (_TypePropertyDictionary.ContainsKey(type) == false)
                    { _TypePropertyDictionary[type] = new Dictionary<string, PropertyInfo>(); }

                    Dictionary<string, PropertyInfo> ElementPropertyDictionary = _TypePropertyDictionary[type];

                    string propertyName = configXmlReader.Name;


                    // On a cache miss every public property is scanned for a
                    // ConfigXMLFieldAttribute whose Name equals the XML attribute name, and the
                    // first match is cached. For example, an XML attribute label maps to whichever
                    // property carries a ConfigXMLFieldAttribute with Name label, whatever that
                    // property is called.
                    if (ElementPropertyDictionary.ContainsKey(propertyName) == false)
                    {
                        foreach (PropertyInfo p in type.GetProperties())
                        {
                            if (p == null)
                            { _Log.Error("SmartParserSection :: ExtractElementDefinition : Failed to get properties for the Type " + type.ToString(), LogType.Application); continue; }
                            // Only the first ConfigXMLFieldAttribute on a property is compared,
                            // and properties without one are passed over.
                            object[] attributes = p.GetCustomAttributes(typeof(ConfigXMLFieldAttribute), false) as ConfigXMLFieldAttribute[];

                            if (attributes == null) continue;

                            if (attributes.Length == 0) continue;

                            if (propertyName == ((ConfigXMLFieldAttribute)(attributes[0])).Name)
                            {
                                ElementPropertyDictionary[propertyName] = p;
                                break;
                            }
                        }
                    }

                    // An attribute that no property claims, such as typeof when no property is
                    // marked for it, is skipped. Because a miss is not stored, the property scan
                    // runs again each time that attribute appears on this type.
                    if (ElementPropertyDictionary.ContainsKey(propertyName) == false) continue;

                    PropertyInfo propertyInfo = ElementPropertyDictionary[propertyName];

                    // The branches below pick a conversion by exact property type. A property of
                    // any type not listed receives the attribute text as a string.
                    if (propertyInfo == null)
                    { _Log.Info("SmartParserSection :: ExtractElementDefinition : PropertyInfo is null for the property " + propertyName , LogType.Application);  continue; }
                    else if (propertyInfo.PropertyType.Equals(typeof(byte)))
                    {
                        // Each numeric and bool branch uses TryParse, which writes the type's
                        // default on failure, so an unparsable or out-of-range value stores 0 or
                        // false instead of throwing. For example, "300" on a byte property stores
                        // 0.
                        byte value = 0;
                        Byte.TryParse(configXmlReader.Value, out value);
                        propertyInfo.SetValue(configurationElement, value, null);
                    }
                    else if (propertyInfo.PropertyType.Equals(typeof(sbyte)))
                    {
                        sbyte value = 0;
                        SByte.TryParse(configXmlReader.Value, out value);
                        propertyInfo.SetValue(configurationElement, value, null);
                    }
                    else if (propertyInfo.PropertyType.Equals(typeof(short)))
                    {
                        short value = 0;
                        Int16.TryParse(configXmlReader.Value, out value);
                        propertyInfo.SetValue(configurationElement, value, null);
                    }
                    else if (propertyInfo.PropertyType.Equals(typeof(ushort)))
                    {
                        ushort value = 0;
                        UInt16.TryParse(configXmlReader.Value, out value);
                        propertyInfo.SetValue(configurationElement, value, null);
                    }
                    else if (propertyInfo.PropertyType.Equals(typeof(int)))
                    {
                        int value = 0;
                        Int32.TryParse(configXmlReader.Value, out value);
                        propertyInfo.SetValue(configurationElement, value, null);
                    }
                    else if (propertyInfo.PropertyType.Equals(typeof(uint)))
                    {
                        uint value = 0;
                        UInt32.TryParse(configXmlReader.Value, out value);
                        propertyInfo.SetValue(configurationElement, value, null);
                    }
                    else if (propertyInfo.PropertyType.Equals(typeof(long)))
                    {
                        long value = 0;
                        Int64.TryParse(configXmlReader.Value, out value);
                        propertyInfo.SetValue(configurationElement, value, null);
                    }
                    else if (propertyInfo.PropertyType.Equals(typeof(ulong)))
                    {
                        ulong value = 0;
                        UInt64.TryParse(configXmlReader.Value, out value);
                        propertyInfo.SetValue(configurationElement, value, null);
                    }
                    else if (propertyInfo.PropertyType.Equals(typeof(bool)))
                    {
                        bool value = false;
                        Boolean.TryParse(configXmlReader.Value, out value);
                        propertyInfo.SetValue(configurationElement, value, null);
                    }
                    else if (propertyInfo.PropertyType.Equals(typeof(float)))
                    {
                        // float.TryParse without a culture argument uses the current culture, so
                        // the decimal separator expected in the XML follows the machine's culture
                        // settings.
                        float value = 0;
                        float.TryParse(configXmlReader.Value, out value);
                        propertyInfo.SetValue(configurationElement, value, null);
                    }
                    else
                    { propertyInfo.SetValue(configurationElement, configXmlReader.Value, null); }

                } while (configXmlReader.MoveToNextAttribute());

                // Moves the reader from the last attribute back to the element node, so Parse and
                // its next Read continue from the element rather than from an attribute.
                configXmlReader.MoveToElement();
            }
        }

        /** adds the configuration element into the specified parent */
        protected void AddElementToParent(IConfigurationElement parentConfigurationElement, IConfigurationElement configurationElement)
        {
            // Null arguments are logged and the call returns without changing the parent.
            if (parentConfigurationElement == null || configurationElement == null)
            { _Log.Error("SmartParserSection :: AddElementToParent : Failed to add element to Parent, Argument is null", LogType.Application); return; }

            // The default position is the end of the list; InsertAfter falls back to it when the
            // named sibling is not found in Children.
            int index = parentConfigurationElement.GetElementCount();

            // Placement rules are tried in this order: InsertAtBeginning, InsertAtEnd,
            // InsertAfter, InsertBefore, then plain AddElement when none applies or the named
            // sibling is absent. An element with both InsertAtBeginning and InsertAfter therefore
            // goes to the front.
            if (configurationElement.InsertAtBeginning)
                parentConfigurationElement.InsertElement(0, configurationElement);
            else if (configurationElement.InsertAtEnd)
                parentConfigurationElement.InsertElement(parentConfigurationElement.GetElementCount(), configurationElement);
            else if (string.IsNullOrEmpty(configurationElement.InsertAfter) == false && parentConfigurationElement.ContainsElement(configurationElement.InsertAfter) == true)
            {
                IConfigurationElement insertAfterElement = parentConfigurationElement.GetElement(configurationElement.InsertAfter);

                if (insertAfterElement != null)
                {
                    // Example: children [A, B, C] with InsertAfter = B gives position 1, so index
                    // 2, and the new element lands between B and C.
                    int insertAfterElementPosition = parentConfigurationElement.Children.IndexOf(insertAfterElement);
                    if (insertAfterElementPosition >= 0)
                    { index = insertAfterElementPosition + 1; }
                }

                parentConfigurationElement.InsertElement(index, configurationElement);
            }
            else if (string.IsNullOrEmpty(configurationElement.InsertBefore) == false && parentConfigurationElement.ContainsElement(configurationElement.InsertBefore) == true)
            {
                IConfigurationElement insertBeforeElement = parentConfigurationElement.GetElement(configurationElement.InsertBefore);

                if (insertBeforeElement != null)
                {
                    int insertBeforeElementPosition = parentConfigurationElement.Children.IndexOf(insertBeforeElement);
                    // A position of -1 or 0 both give index 0. With children [A, B, C] and
                    // InsertBefore = B, the element is inserted at index 1, ahead of B.
                    index = insertBeforeElementPosition > 0 ? insertBeforeElementPosition : 0;
                }

                parentConfigurationElement.InsertElement(index, configurationElement);
            }
            else
                parentConfigurationElement.AddElement(configurationElement);
        }

        /** assigns the parent to child configuration element */
        protected void AssignParent(IConfigurationElement parent , IConfigurationElement element)
        {
            if (parent == null || element == null)
            { _Log.Error("SmartParserSection :: AssignParent : Failed to assign element to Parent, Argument is null", LogType.Application); return; }

            // The recursion sets each descendant's Parent to its direct container, so after the
            // call every node of the subtree refers to its own container inside this tree.
            element.Parent = parent;

            if (element.Children.Count > 0)
            {
                foreach (IConfigurationElement childElement in element.Children)
                {
                    AssignParent( element , childElement);
                }
            }
        }

        protected void InsertFromTemplate(IConfigurationElement parent, ConfigurationElement templateElement)
        {
            if (parent == null || templateElement == null)
            { _Log.Error("SmartParserSection :: AssignParent : Argument is null", LogType.Application); return; }

            // The template element stays in templateSection; only the object returned by
            // ObjectCopier.Clone is parented and placed.
            ConfigurationElement copyElement = ObjectCopier.Clone<ConfigurationElement>(templateElement);

            // Parents are set on the clone and all its descendants before it is placed, and
            // placement uses the clone's own InsertAtBeginning, InsertAfter and related settings.
            AssignParent(parent, copyElement);
            AddElementToParent(parent, copyElement);
        }


        /** does the parsing of configuration xml file */
        private void Parse(IConfigurationElement rootConfigurationElement, ConfigXmlReader configXmlReader)
        {
            Guard.ArgumentNotNull(rootConfigurationElement, "rootConfigurationElement");
            Guard.ArgumentNotNull(configXmlReader, "configXmlReader");

            if (rootConfigurationElement == null || configXmlReader == null)
            { _Log.Error("SmartParserSection :: Parse : Failed to parse the Configuration Element, Argument is null", LogType.Application); return; }

            // The parent starts as the section root and is recomputed from Depth values for every
            // start tag once an element exists.
            IConfigurationElement parentConfigurationElement = rootConfigurationElement; //default
            // Holds the element most recently created or refined. Insert and remove leave it
            // unchanged, so the depth walk-back always starts from the last created or refined
            // element.
            IConfigurationElement configurationElement = null;

            // Only start elements are handled; end tags, text and other nodes are read past, and
            // nesting is recovered solely from Depth.
            while (configXmlReader.Read())
            {
                if (configXmlReader.IsStartElement())
                {
                    // typeof and name are read while the reader still sits on the element, before
                    // ExtractElementDefinition moves through its attributes.
                    string typeOf = configXmlReader.GetAttribute("typeof");
                    string elementName = configXmlReader.GetAttribute("name");
                    string currentElement = configXmlReader.Name;

                    // For add, refine and remove, a missing typeof is logged with file and line,
                    // but parsing of the tag continues.
                    if (currentElement == "add" || currentElement == "refine" || currentElement == "remove")
                    {
                        if (string.IsNullOrEmpty(typeOf))
                        {
                            _Log.Error(string.Format("SmartParserSection :: Parse : Element {0}'s typeof attribute is missing {1}", elementName, string.Format("File : {0} Line {1}" , configXmlReader.Filename , configXmlReader.LineNumber)), LogType.Application);
                        }
                    }

                    //Readback in the XML depth to hook up the child elements with correct parent elements
                    if (configurationElement != null)
                    {
                        parentConfigurationElement = configurationElement;
                        // Climbs the Parent chain from the last element until it reaches one with
                        // a smaller Depth. Example: section Depth 0, element a at depth 1, its
                        // child b at depth 2, and the next tag at depth 1. The walk passes b (2)
                        // and a (1), and the section (0) becomes the parent.
                        for (; parentConfigurationElement != null && !(parentConfigurationElement.Depth < configXmlReader.Depth); parentConfigurationElement = parentConfigurationElement.Parent)
                        { }
                        // Null means no ancestor is shallower than the current tag. This is
                        // logged, and the switch below still runs.
                        if (parentConfigurationElement == null)
                        { _Log.Error("SmartParserSection :: Parse : Failed to Parse, Parent Configuration Element is null", LogType.Application); }
                    }

                    switch (configXmlReader.Name)
                    {
                        #region insert
                        // insert only acts once some element has been created or refined. Its name
                        // attribute selects the template from templateSection, and the copy goes
                        // under the computed parent; a missing section or template is silently
                        // ignored.
                        case "insert":
                            {
                                //If the configurationElement is ConfigurationElement , we expect the it to contain values for the insertion 
                                ConfigurationElement childConfigurationElement = configurationElement as ConfigurationElement;
                                if (childConfigurationElement != null)
                                {
                                    Section insertTemplateSection = this._Configuration.GetSection("templateSection");

                                    if (insertTemplateSection != null)
                                    {
                                        ConfigurationElement templateElement = insertTemplateSection.GetElement(elementName) as ConfigurationElement;

                                        if (templateElement != null)
                                        {
                                            InsertFromTemplate(parentConfigurationElement, templateElement);
                                        }
                                    }
                                }

                                break;
                            }
                        #endregion
                        #region add
                        // add takes its type from the typeof attribute. Depth is stored so that
                        // later tags can find this element during the walk-back.
                        case "add":
                            {
                                configurationElement = CreateElementDefinition(typeOf);
                                configurationElement.Parent = parentConfigurationElement;
                                configurationElement.Depth = configXmlReader.Depth; //Depth would come in handy when we want to readback and add elements in the hierarchy

                                // Attributes are copied before the duplicate check and placement,
                                // both of which read the element's Name and insert settings.
                                ExtractElementDefinition(configXmlReader, configurationElement);

                                //Warn about duplicate element
                                if (parentConfigurationElement.ContainsElement(configurationElement.Name))
                                    _Log.Debug(string.Format("SmartParserSection :: Parse : Element {0} is already part of configuration but added again in {1} at {2}", elementName, configXmlReader.Filename, configXmlReader.LineNumber), LogType.Application);

                                // A duplicate name is only reported at Debug level, and the
                                // element is still passed to AddElementToParent.
                                AddElementToParent(parentConfigurationElement, configurationElement);
                                //add to the parent
                                parentConfigurationElement = configurationElement;
                                break;
                            }
                        #endregion
                        #region refine
                        case "refine":
                            {
                                // refine updates an existing named child in place by overlaying
                                // only the attributes present on the tag, so properties it does
                                // not mention keep their earlier values.
                                if (parentConfigurationElement.ContainsElement(elementName))
                                {
                                    configurationElement = parentConfigurationElement.GetElement(elementName);
                                    ExtractElementDefinition(configXmlReader, configurationElement);
                                    // The refined element becomes the parent, so tags nested
                                    // inside refine attach to it.
                                    parentConfigurationElement = configurationElement;
                                }
                                else
                                {
                                    _Log.Debug(string.Format("SmartParserSection :: Parse : Element {0} is not defined before but refined in {1} at {2}", elementName , configXmlReader.Filename , configXmlReader.LineNumber), LogType.Application);
                                    // Refining an unknown name falls back to creating the element
                                    // as add does. It is appended with AddElement, so its insert
                                    // settings are not applied on this path.
                                    configurationElement = CreateElementDefinition(typeOf);
                                    configurationElement.Parent = parentConfigurationElement;
                                    configurationElement.Depth = configXmlReader.Depth; //Depth would come in handy when we want to readback and add elements in the hierarchy
                                    ExtractElementDefinition(configXmlReader, configurationElement);
                                    parentConfigurationElement.AddElement(configurationElement);
                                    parentConfigurationElement = configurationElement;
                                }
                                break;
                            }
                        #endregion
                        #region remove
                        case "remove":
                            {
                                if (parentConfigurationElement.ContainsElement(elementName))
                                {
                                    // remove deletes the named child of the current parent.
                                    // configurationElement is not changed, so a later tag's
                                    // walk-back still starts from the last created element.
                                    parentConfigurationElement.RemoveElement(elementName);
                                }
                                else
                                { _Log.Debug(string.Format("SmartParserSection :: Parse : Element {0} is not defined before but removed in {1} at {2}", elementName , configXmlReader.Filename , configXmlReader.LineNumber), LogType.Application); }

                                break;
                            }
                        #endregion
                        #region default
                        default:
                            {
                                // Any other tag name is itself the type key; for example, a tag
                                // named widget is looked up as widget in
                                // configurationElementTypeSection.
                                configurationElement = CreateElementDefinition(configXmlReader.Name);
                                configurationElement.Parent = parentConfigurationElement;
                                configurationElement.Depth = configXmlReader.Depth; //Depth would come in handy when we want to readback and add elements in the hierarchy

                                ExtractElementDefinition(configXmlReader, configurationElement);

                                //Warn about duplicate element
                                if (parentConfigurationElement.ContainsElement(configurationElement.Name))
                                    _Log.Debug(string.Format("SmartParserSection :: Parse : Element {0} is already part of configuration but added again in {1} at {2}", elementName, configXmlReader.Filename, configXmlReader.LineNumber), LogType.Application);

                                AddElementToParent(parentConfigurationElement, configurationElement);

                                // Only elements deriving from ConfigurationElement record the tag
                                // name in TypeOf on this path; elements created through add do not
                                // get TypeOf set here.
                                ConfigurationElement childConfigurationElement = configurationElement as ConfigurationElement;
                                if (childConfigurationElement != null) 
                                    childConfigurationElement.TypeOf = configXmlReader.Name;

                                parentConfigurationElement = configurationElement;

                                break;
                            }
                            #endregion
                    }
                }
            }
        }
        /** processes configuration xml file */
        public override void Process(ConfigXmlReader configXmlReader)
        {
            Guard.ArgumentNotNull(configXmlReader, "configXmlReader");

            if (configXmlReader == null)
            { _Log.Error("SmartParserSection :: Process : Failed to Process the Element, Argument is null", LogType.Application); return; }

            Section configurationSection = null;

            // This instance is registered only when no section of this name exists yet. A failed
            // AddSection is logged, and processing continues.
            if (_Configuration.HasSection(this.Name))
            {
                configurationSection = _Configuration.GetSection(this.Name);
            }
            else
            {
                configurationSection = this;

                bool added = _Configuration.AddSection(configurationSection);
                if (!added)
                {
                    _Log.Error(string.Format("SmartParserSection :: Process : Failed to add section {0} to configuration", configurationSection.Name), LogType.Application);
                }
            }

            //Identify the current depth.
            Depth = configXmlReader.Depth;

            // The section's Depth, taken from the reader just before this, is the floor of the
            // walk-back in Parse. This Read moves the reader off the section's own node before
            // Parse starts its loop.
            bool result = configXmlReader.Read();
            if (!result)
                _Log.Error(string.Format("SmartParserSection :: Process : Failed to read the Configuration XML for the file {0}", configXmlReader.Filename), LogType.Application);
            else
                Parse(this, configXmlReader);
        }

        /** destroys the SmartParserSection object */
        protected override void Dispose(bool disposing)
        {
            // Managed cleanup runs only when disposing is true. It clears each inner map, then the
            // outer cache, and sets the field to null.
            if (disposing)
            {
                if (_TypePropertyDictionary != null)
                {
                    Dictionary<Type, Dictionary<string, PropertyInfo>>.Enumerator enumerator = _TypePropertyDictionary.GetEnumerator();

                    while (enumerator.MoveNext())
                    {
                        Dictionary<string, PropertyInfo> element = enumerator.Current.Value;

                        if (element != null)
                        {
                            Dictionary<string, PropertyInfo>.Enumerator PropertyInfoEnumerator = element.GetEnumerator();

                            while (PropertyInfoEnumerator.MoveNext())
                            {
                                PropertyInfo pInfo = PropertyInfoEnumerator.Current.Value;

                                if (pInfo != null)
                                {
                                    pInfo = null;
                                }
                            }
                            element.Clear();
                            element = null;
                        }
                    }

                    _TypePropertyDictionary.Clear();
                    _TypePropertyDictionary = null;
                }
            }

            // Base disposal runs whether or not disposing is true.
            base.Dispose(disposing);
        }
    }
}
