using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using uDPI.Log;
using uDPI.Util;

namespace uDPI.Configuration
{
    /// <summary>
    /// A configuration file of the package, held as its named sections. Load reads the
    /// element-type section first, so that the element sections, each parsed by a
    /// SmartParserSection, find the classes of their elements.
    /// </summary>
    public class Configuration : IConfiguration
    {
        private const string ELEMENT_TYPE_SECTION = "configurationElementTypeSection";

        protected ILogger _Log = null;
        private ITypeLoader _TypeLoader = null;
        private List<Section> _Sections = new List<Section>();

        public Configuration(ITypeLoader typeLoader, ILogger logger)
        {
            _TypeLoader = typeLoader;
            _Log = logger;
        }

        public ITypeLoader TypeLoader
        {
            get { return _TypeLoader; }
        }

        public bool AddSection(Section section)
        {
            if (section == null || HasSection(section.Name))
            {
                return false;
            }
            _Sections.Add(section);
            return true;
        }

        public Section GetSection(string sectionName)
        {
            return _Sections.FirstOrDefault(S => S.Name == sectionName);
        }

        public bool HasSection(string sectionName)
        {
            return GetSection(sectionName) != null;
        }

        public bool RemoveSection(Section section)
        {
            return _Sections.Remove(section);
        }

        public bool RemoveSection(string sectionName)
        {
            return RemoveSection(GetSection(sectionName));
        }

        /// <summary>
        /// Loads the package-relative file at path. A section already held is kept as it is.
        /// Returns false when the file can't be read or a section fails to parse.
        /// </summary>
        public bool Load(string path)
        {
            string fileName = _TypeLoader.Package.GetFileAbsoultePath(path);
            XDocument document;
            try
            {
                document = XDocument.Load(fileName, LoadOptions.SetLineInfo);
            }
            catch (Exception e)
            {
                _Log.Exception(string.Format("Configuration::Load: Failed to read the configuration file {0}", fileName), e, LogType.Application);
                return false;
            }

            bool result = true;
            XElement elementTypes = document.Root.Element(ELEMENT_TYPE_SECTION);
            if (elementTypes != null && !HasSection(ELEMENT_TYPE_SECTION))
            {
                result = Process(new ElementTypeSection(ELEMENT_TYPE_SECTION, this, _Log), fileName, elementTypes);
            }
            foreach (XElement sectionElement in document.Root.Elements().Where(E => E != elementTypes))
            {
                result &= Process(new SmartParserSection(sectionElement.Name.LocalName, this, _Log), fileName, sectionElement);
            }
            return result;
        }

        /// <summary>
        /// The data item class that the element type typeOf names for its variables, or null.
        /// </summary>
        public Type GetConfigElementType(string typeOf)
        {
            Section elementTypes = GetSection(ELEMENT_TYPE_SECTION);
            ElementTypeDefinition definition = elementTypes == null || typeOf == null ? null : elementTypes.GetElement(typeOf) as ElementTypeDefinition;
            return definition == null ? null : definition.ItemType;
        }

        public void Dispose()
        {
            foreach (Section section in _Sections)
            {
                section.Dispose();
            }
            _Sections.Clear();
        }

        private bool Process(Section section, string fileName, XElement sectionElement)
        {
            try
            {
                using (ConfigXmlReader reader = new ConfigXmlReader(fileName, sectionElement.ToString(SaveOptions.DisableFormatting), ((IXmlLineInfo)sectionElement).LineNumber))
                {
                    section.Process(reader);
                }
                return true;
            }
            catch (Exception e)
            {
                _Log.Exception(string.Format("Configuration::Load: Failed to parse the section {0} of {1}", section.Name, fileName), e, LogType.Application);
                return false;
            }
        }
    }
}
