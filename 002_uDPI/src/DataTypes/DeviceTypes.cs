using System.Collections.Generic;
using System.Xml.Serialization;
using uDPI.Util;

namespace uDPI.DataTypes
{
    /// <summary>
    /// The device registry (DeviceRegistry.xml): the device types a package serves.
    /// </summary>
    [XmlRoot("DeviceTypes")]
    public class DeviceTypes
    {
        [XmlElement("DeviceType")]
        public List<DeviceType> Types { get; set; }

        /// <summary>
        /// Reads the registry from its XML text; gives null when the text is not a registry.
        /// </summary>
        public static DeviceTypes Serialize(string deviceRegistry)
        {
            return Serializer<DeviceTypes>.Deserialize(deviceRegistry);
        }

        public DeviceType GetDeviceType(string name)
        {
            return Types == null ? null : Types.Find(T => T.Name == name);
        }
    }

    /// <summary>
    /// One device type: its package files, its data sources and its languages.
    /// </summary>
    public class DeviceType
    {
        [XmlAttribute]
        public string Name { get; set; }

        public PackageInfo PacakgeInfo { get; set; }

        public DataSources DataSources { get; set; }

        public SupportedLanguages SupportedLanguages { get; set; }
    }

    /// <summary>
    /// Package-relative paths of the files a device type is configured by.
    /// </summary>
    public class PackageInfo
    {
        [XmlAttribute]
        public string FdaConfiguration { get; set; }

        [XmlAttribute]
        public string UIConfiguration { get; set; }

        [XmlAttribute]
        public string ResourceDictionary { get; set; }

        [XmlAttribute]
        public string ProtocolConfiguration { get; set; }
    }

    public class DataSources
    {
        [XmlElement("DataSource")]
        public List<DataSourceType> DataSource { get; set; }
    }

    /// <summary>
    /// A data source by name ("Offline", "Online") and the type that implements it.
    /// </summary>
    public class DataSourceType
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Type { get; set; }
    }

    public class SupportedLanguages
    {
        [XmlElement("Language")]
        public List<Language> Lanuguages { get; set; }
    }

    /// <summary>
    /// A language by its culture code (an LCID such as "1033") and its string table's package path.
    /// </summary>
    public class Language
    {
        [XmlAttribute]
        public string Code { get; set; }

        [XmlAttribute]
        public string Culture { get; set; }
    }
}
