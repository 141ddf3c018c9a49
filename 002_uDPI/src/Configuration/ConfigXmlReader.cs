using System.IO;
using System.Xml;

namespace uDPI.Configuration
{
    /// <summary>
    /// Reads one section of a configuration file, and tells the file and the line in it that the
    /// reader is at.
    /// </summary>
    public class ConfigXmlReader : XmlTextReader
    {
        private readonly int _FirstLine;

        public ConfigXmlReader(string filename, string sectionXml, int firstLine)
            : base(new StringReader(sectionXml))
        {
            Filename = filename;
            _FirstLine = firstLine;
        }

        public string Filename { get; private set; }

        public new int LineNumber
        {
            get { return base.LineNumber + _FirstLine - 1; }
        }
    }
}
