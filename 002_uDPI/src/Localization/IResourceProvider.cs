using System;

namespace uDPI.Localization
{
    public delegate void LanguageChangedDelegate(string culture);

    /// <summary>
    /// The interface for the resource providers.
    /// </summary>
    public interface IResourceProvider : IDisposable
    {
        /// <summary>
        /// Event notify when culture specified is changed.
        /// </summary>
        event LanguageChangedDelegate LanguageChanged;

        /// <summary>
        /// Get localized string for the specified lookup key.
        /// </summary>
        /// <param name="lookupString">The string we want to get localized string.</param>
        /// <returns>Localized string of the specified string.</returns>
        string GetString(string lookupString);

        /// <summary>
        /// Load the language resource assemblies for the specified culture and this will also change the current culture / ui culture.
        /// </summary>
        /// <param name="culture">Culture for which resources are required.</param>
        void LoadLanguageCulture(string culture);
    }
}
