using System;

namespace uDTM.Common.DataContracts
{
    /// <summary>
    /// Represents the descriptive Text information.
    /// </summary>
    [Serializable]
    public sealed class LocalizedText
    {
        /// <summary>
        /// The text descriptive value.
        /// </summary>
        public string Text { get; private set; }


        /// <summary>
        /// The national language and any special variations of the text.
        /// </summary>
        public string Locale { get; private set; }


        /// <summary>
        /// Initializes a new instance of the LocalizedText class.
        /// </summary>
        public LocalizedText(string text, string locale)
        {
            Text = text;
            Locale = locale;
        }

    }
}
