/*
 * Reads typed definitions out of a loaded device configuration by looking up fixed, named sections
 * through the inherited GetSection, then picking one element by name or collecting the names of a
 * section's children. Every getter logs through the logger given to the constructor instead of
 * throwing. On an empty name, a missing section or a missing element, the single-item getters
 * return null. In the same cases the list getters return an empty list. Upload and download lists
 * turn each child element's name into a ReadSpecifier, so the result can be passed straight into a
 * batched read. The base configuration must already hold these sections, or every lookup comes
 * back empty.
 */
using System.Collections.Generic;
using System.Linq;
using uDPI.Configuration;
using uDPI.DataTypes;
using uDPI.Util;
using uDPI.Log;

namespace uDPI.Common
{
    public class FDADeviceConfiguration : uDPI.Configuration.Configuration
    {
        /// <summary>
        /// These are the exact section names passed to GetSection, so a configuration file must use
        /// them for the getters below to find anything.
        /// </summary>
        private readonly string _EnumerationSection = "enumerationSection";
        private readonly string _VariableSection = "variableSection";
        private readonly string _UploadSection = "uploadSection";
        private readonly string _DownloadSection = "downloadSection";
        private readonly string _PrintSection = "printSection";

        public FDADeviceConfiguration(ITypeLoader typeLoader, ILogger logger)
            : base(typeLoader, logger)
        {
            // _Log is declared outside this class, and this assignment makes the getters log
            // through the logger passed in here.
            _Log = logger;
        }

        /// <summary>
        /// Returns the element called name from the variable section, cast to VariableDefinition.
        /// It returns null for a null or empty name, a missing section, an unknown name, or an
        /// element of another type.
        /// </summary>
        public VariableDefinition GetVariableDefinition(string name)
        {
            VariableDefinition variable = null;

            //Check for null

            if (string.IsNullOrEmpty(name))
            {
                _Log.Error("FDADeviceConfiguration :: GetVariableDefinition : Failed to get DataItem Tag: Argument is null", LogType.Application);
                return variable;
            }

            Section dataItemSection = GetSection(_VariableSection);

            if (dataItemSection != null)
            {
                // The as cast gives null instead of throwing when the element exists but is not a
                // VariableDefinition. Neither that case nor an unknown name is logged here.
                variable = dataItemSection.GetElement(name) as VariableDefinition;
            }
            else
            {
                _Log.Error(string.Format("FDADeviceConfiguration :: GetVariableDefinition : Failed to get DataItem Tag for {0}, DataItemSection is null", name), LogType.Application);
            }

            return variable;
        }

        public EnumerationDefinition GetEnumeration(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                _Log.Error("FDADeviceConfiguration :: GetEnumeration : Failed to get an Enumeration, Argument is null",LogType.Application);
                return null;
            }

            Section EnumerationSection = GetSection(_EnumerationSection);

            if(EnumerationSection == null)
            {
                _Log.Error(string.Format("FDADeviceConfiguration :: GetEnumeration : Failed to get an Enumeration {0}, EnumerationSection is null", name), LogType.Application);
                return null;    
            }

            // Unlike GetVariableDefinition, an unknown name is logged before returning null.
            IConfigurationElement enumeration = EnumerationSection.GetElement(name);

            if (enumeration == null)
            {
                _Log.Error(string.Format("FDADeviceConfiguration :: GetEnumeration : Failed to get an Enumeration {0} from enumeration Section", name), LogType.Application);
                return null;
            }

            // An element that exists but is not an EnumerationDefinition still yields null, and
            // that case is not logged.
            return enumeration as EnumerationDefinition;


        }

        // Read upload configurations and return a List of Read Requests

        public DpiList<ReadSpecifier> GetUploadItems()
        {
            // The list is created before the section check, so callers get an empty list and never
            // null when the section is absent.
            DpiList<ReadSpecifier> uploadDataItems = new DpiList<ReadSpecifier>();

            Section uploadSection = GetSection(_UploadSection);

            if (uploadSection == null)
            {
                _Log.Error("FDADeviceConfiguration::GetUploadItems: Unable to get uploadItems,upload section is not defined in FDA Configuration xml", LogType.Application);
                return uploadDataItems;
            }

            // Only each child's Name is carried into the request, in the order that Children
            // enumerates. For example, children A and B yield two ReadSpecifiers, one named A and
            // one named B.
            foreach (ConfigurationElement uploadElement in uploadSection.Children)
            {
                // Null entries in the child collection are skipped rather than producing a request
                // with no name.
                if (uploadElement == null)
                    continue;

                uploadDataItems.Add(new ReadSpecifier(uploadElement.Name));
            }

            return uploadDataItems;
        }

        // Return Download Items 

        public DpiList<ReadSpecifier> GetDownloadItems()
        {
            DpiList<ReadSpecifier> downloadDataItems = new DpiList<ReadSpecifier>();

            Section downloadSection = GetSection(_DownloadSection);

            if (downloadSection == null)
            {
                _Log.Error("FDADeviceConfiguration::GetDownloadItems: Failed to get the items for Download, downloadSection is not defined is not defined in FDA Configuration xml", LogType.Application);
                return downloadDataItems;
            }

            // Download items are built as ReadSpecifiers too, the same as uploads, so only names
            // are collected and no values are attached.
            foreach (ConfigurationElement downloadElement in downloadSection.Children)
            {
                if (downloadElement == null)
                    continue;

                downloadDataItems.Add(new ReadSpecifier(downloadElement.Name));
            }

            return downloadDataItems;
        }

        /// <summary>
        /// Searches the print section for the first PrintDefinition whose ID equals groupName. The
        /// match is on ID, not on Name, and uses case-sensitive string equality.
        /// </summary>
        public PrintDefinition GetPrintDefinition(string groupName)
        {
            PrintDefinition configurationElement = null;

            Section printSection = GetSection(_PrintSection);

            // Children is checked for null as well, because FirstOrDefault would throw on a null
            // collection.
            if (printSection == null || printSection.Children == null)
            {
                _Log.Error(string.Format("FDADeviceConfiguration::GetPrintMenuDefinition: Failed to get Get PrintMenuDefinition for the Name {0}, unable to get print section", groupName), LogType.Application);
                return configurationElement;
            }
            // The is test skips children of other element types. If several definitions share an
            // ID, the first one in child order wins.
            configurationElement = printSection.Children.FirstOrDefault(s => ((s is PrintDefinition) && (s as PrintDefinition).ID == groupName)) as PrintDefinition;
            if (configurationElement == null)
            {
                _Log.Error(string.Format("FDADeviceConfiguration::GetPrintMenuDefinition: Unable to get Print Group Definition for the Name {0}, returning null", groupName), LogType.Application);
            }

            return configurationElement;
        }
    }
}
