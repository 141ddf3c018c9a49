/*
 * A property-only attribute that holds one string, stored by the constructor and read or replaced
 * through Name.
 */
using System;

namespace uDPI.Configuration
{
    [AttributeUsage(AttributeTargets.Property)]
    public class ConfigXMLFieldAttribute : Attribute
    {
        private string _Name;
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }

        /// <summary>
        /// The name is stored without any check, so a null or empty value is kept as given.
        /// </summary>
        public ConfigXMLFieldAttribute(string name)
        {
            _Name = name;
        }
    }
}
