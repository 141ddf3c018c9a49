using uDPI.Log;

namespace uDPI.Configuration
{
    /// <summary>
    /// A top-level section of a configuration file. Process reads the section's XML and adds the
    /// section to its configuration.
    /// </summary>
    public abstract class Section : ConfigurationElement
    {
        protected IConfiguration _Configuration = null;

        public Section(string name, IConfiguration configuration, ILogger logger)
        {
            Name = name;
            _Configuration = configuration;
        }

        public abstract void Process(ConfigXmlReader configXmlReader);
    }
}
