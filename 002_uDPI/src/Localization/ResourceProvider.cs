using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.XPath;

using uDPI.Core;
using uDPI.Log;

namespace uDPI.Localization
{
    /// <summary>
    ///     This class will contain the implementation of localized strings and having the strings
    /// </summary>
    /// <remarks>
    ///    Localized strings copied from XDK session package to memory.
    ///
    ///    A dictionary object is being used here
    ///    For faster lookup string key is added as element id and localized string as its value.
    ///
    ///    By default a language neutral strings will be loaded from package and used.
    ///    
    ///    Once a session started the localized strings can be loaded based on the culture provided
    ///    and the same will be used in the entire session lifecycle.
    ///    
    ///    The localized strings will be changed based on the culture setting only during the start of each session.
    ///    
    /// </remarks>
    public class ResourceProvider : IResourceProvider, IDisposable
    {
        #region Events 
        public event LanguageChangedDelegate LanguageChanged
        {
            add 
            {
                _LanguageChanged += value;
            }
            remove
            {
                _LanguageChanged -= value;
            } 
        } 
        #endregion
        #region Members 
        private const string SPACE = "  ";
        private string _CurrentCulture = String.Empty;
        private Dictionary<string, string> _StringMap = null;
        private Dictionary<string, string> _ReplaceMap = null;
        private IDPIPackage _Package = null;
        private ILogger _Log = null;
        private LanguageChangedDelegate _LanguageChanged = null;
        #endregion
        #region Constructor 
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="currentCulture">current language culture</param>
        /// <param name="logger">logger object </param>
        /// <param name="dpiPackage"> a dpi package file reader object</param>
        public ResourceProvider( string currentCulture, ILogger logger, IDPIPackage dpiPackage )
        {
            _CurrentCulture = currentCulture;
            _Log = logger;
            _Package = dpiPackage;
            
            _StringMap = new Dictionary<string,string>();
            _ReplaceMap = new Dictionary<string,string>();
            
            _ReplaceMap[ "<P>" ] = String.Empty;
            _ReplaceMap[ "<p>" ] = String.Empty;
            _ReplaceMap[ "</P>" ] = String.Empty;
            _ReplaceMap[ "</p>" ] = String.Empty;
            _ReplaceMap[ "<ul>" ] = String.Empty;
            _ReplaceMap[ "<UL>" ] = String.Empty;
            _ReplaceMap[ "</ul>" ] = String.Empty;
            _ReplaceMap[ "</UL>" ] = String.Empty;
            _ReplaceMap[ "<ol>" ] = String.Empty;
            _ReplaceMap[ "<OL>" ] = String.Empty;
            _ReplaceMap[ "</ol>" ] = String.Empty;
            _ReplaceMap[ "</OL>" ] = String.Empty;
            _ReplaceMap[ "<li>" ] = "•  ";
            _ReplaceMap[ "<LI>" ] = "•  ";
            _ReplaceMap[ "</li>" ] = String.Empty;
            _ReplaceMap[ "</LI>" ] = String.Empty;
        } 
        #endregion
        #region Private interface 
        /// <summary>
        /// the method to read localized string xml from the package file stream of the current culture
        /// </summary>
        /// <returns> a boolean value indicating success and failure </returns>
        private bool Load()
        {
            bool result = false;
            using (Stream fileStream = _Package.GetFileStream(_CurrentCulture) )
            {
                if (fileStream == null)
                {
                    _Log.Error( String.Format("ResourceProvider::Load:Failed load {0} Language xml. Stream is Null", _CurrentCulture), LogType.Application );
                    return result;
                }
                XmlDocument oDocument = new XmlDocument();
                oDocument.XmlResolver = null;
               
                XPathNodeIterator oXPathNodeIterator = null;
                XPathNavigator oXPathNavigator = null;
                try
                {
                    oDocument.Load(fileStream);
                    oXPathNavigator = oDocument.CreateNavigator();
                    XPathExpression oXPathExpression = oXPathNavigator.Compile("/configuration/textSection/Text");
                    oXPathNodeIterator = oXPathNavigator.Select(oXPathExpression);
                }
                catch (Exception oEx)
                {
                    _Log.Error( String.Format("ResourceProvider::Load:Failed load {0} Language xml. Exception details \n {1}  ", _CurrentCulture, oEx.Message), LogType.Application );
                    return result;
                }
               
                if (oXPathNodeIterator != null) 
                {
                    while (oXPathNodeIterator.MoveNext())
                    {
                        String key = oXPathNodeIterator.Current.GetAttribute("ID", string.Empty);
                        if (!_StringMap.ContainsKey( key ))
                        {
                            _StringMap.Add(key, ToFormattedText ( oXPathNodeIterator.Current.Value ) );
                        }
                        else
                        {
                            _Log.Warning( String.Format( "ResourceProvider::Load: Localization string for the key {0} is already exist", key ), LogType.Application);
                        }
                    }
                }

                oDocument = null;
                oXPathNavigator = null;       
                result = true;
            }
            return result;
        }
      
        private string HtmlTidy( string text )
        {
            text = text.Replace( "<UL>" , "<ul>" );
            text = text.Replace( "</UL>" , "<ul>" );
            text = text.Replace( "<OL>" , "<ul>" );
            text = text.Replace( "</OL>" , "<ul>" );
            text = text.Replace( "<LI>" , "<li>" );
            text = text.Replace( "</LI>" , "</li>" );

            text = text.Replace( "<ul>" , "\r\n<ul>" );
            text = text.Replace( "</ul>" , "</ul>\r\n" );
            text = text.Replace( "<li>" , "\r\n<li>" );
            text = text.Replace( "</li>" , "</li>\r\n" );

            List<string> lines = new List<string>();
            if ( !String.IsNullOrEmpty( text ) ) 
            {
                StringReader textReader = new StringReader ( text );
                String currentLine = null;
                while ((currentLine = textReader.ReadLine()) != null) 
                {
                    currentLine = currentLine.Trim();
                    if ( String.IsNullOrEmpty( currentLine ) ) continue;
                    lines.Add(currentLine);
                }
            }

            string[] tagged = lines.ToArray();
            text = string.Join( "\r\n", tagged);

            text = text.Replace( "<br/>" , "\r\n");
            text = text.Replace( "<BR/>" , "\r\n");
            text = text.Replace( "<br />" , "\r\n");
            text = text.Replace( "<BR />" , "\r\n");
             return text;
        }

        /// <summary>
        /// helper method to format the localized string with white space for better presentation
        /// </summary>
        /// <param name="text">raw localized text</param>
        /// <returns>formated localized text</returns>
        private string ToFormattedText(string text)
        {
            /////trim empty space
            text = text.Trim();
            
            text = HtmlTidy(text);
        

            ///// remove extra spaces at the line start 
            StringReader textReader = new StringReader ( text );
            String currentLine = null;
            string newText = String.Empty;
            while ((currentLine = textReader.ReadLine()) != null) 
            {
                if ( newText != String.Empty )
                {
                    newText += "\r\n";
                }
                newText += currentLine.Trim();
            }
            text = newText;
            
            foreach (KeyValuePair<string, string> replaceEntry in _ReplaceMap)
            {
                if ( text.Contains(replaceEntry.Key) )
                {
                    text = text.Replace( replaceEntry.Key, replaceEntry.Value );
                }
            }
            
            text = text.Trim(); ///trim the result before return
            return text;
        }
        #endregion
        
        #region Public interface
        /// <summary>
        /// the method to load the localized strings based on the language culture provided by the uLocus layout
        /// </summary>
        /// <param name="culture">culture</param>
        public void LoadLanguageCulture(string culture)
        {
            _CurrentCulture = culture;
            
            if (_StringMap != null) 
            {
                _StringMap.Clear();
            }

            Load();
            if (this._LanguageChanged != null)
            {
                this._LanguageChanged(culture);
            }
        }

        /// <summary>
        /// the method serve localized string based on the input string 
        /// </summary>
        /// <param name="lookupString">this value should contain the string id </param>
        /// <returns>returns localized string </returns>
        public string GetString(string lookupString)
        {
            //// V7 added the null and empty string check since in many places this function is used to 
            //// verify if there is any string or not which will trigger a log by calling this function.
            if ( String.IsNullOrEmpty (lookupString ) )  
            {
                return String.Empty;
            }
            if (_StringMap == null)  return lookupString;
            lookupString = lookupString.Trim();
            if (lookupString.Contains("dnt_")) return lookupString;
            if (_StringMap.ContainsKey(lookupString)) 
            {
                return _StringMap[lookupString];
            }
            else
            {
                _Log.Error( "Localized string not found for label : " + lookupString, LogType.Application);
                return lookupString;
            }
        }
        #endregion

        #region IDisposable members 

        public void Dispose()
        {
            Dispose(true);
        }
        
        private void Dispose(bool disposable)
        {
            if (disposable)
            {
                if (null != _StringMap) 
                {
                    _StringMap.Clear();
                    _StringMap = null;
                }
                if (null != _ReplaceMap)
                {
                    _ReplaceMap.Clear();
                    _ReplaceMap = null;
                }
                _Package = null;
            }
        }
        #endregion

    }
}
