namespace uDPI.Common
{
   using System;
   using System.Diagnostics.CodeAnalysis;
   using uDPI.Configuration;

   /// <summary>
   /// Represents the formatter.
   /// A formatter formats the raw input to a predefined format. 
   /// For example: A formatter can change the display format of a scaling factor.
   /// </summary>
   [Serializable]
   public class FormatterDefinition : ConfigurationElement
   {

   }
}
