namespace uDPI.Common
{
   using System;
   using uDPI.Configuration;

   /// <summary>
   /// Represents the MenuGroup Definition.
   /// </summary>
   [Serializable]
   public class MenuGroupDefinition : ConfigurationElement
   {

      #region Fields

      /// <summary>
      /// Represents the IsDeviceMenu.
      /// </summary>
      private bool _IsDeviceMenu = true;

      /// <summary>
      /// Represents the ActionType.
      /// </summary>
      private string _ActionType = string.Empty;

      /// <summary>
      /// Represents the Mode.
      /// </summary>
      private string _Mode = string.Empty;

      #endregion Fields

      /// <summary>
      /// Gets or sets the name of the small icon.
      /// </summary>
      [ConfigXMLField("smallIconPath")]
      public string SmallIconPath { get; set; }

      /// <summary>
      /// Gets or sets the action.
      /// </summary>
      [ConfigXMLField("action")]
      public string Action { get; set; }

      [ConfigXMLField("isDeviceMenu")]
      public bool IsDeviceMenu
      {
         get { return _IsDeviceMenu; }
         set { _IsDeviceMenu = value; }
      }
      [ConfigXMLField("actionType")]
      public string ActionType
      {
         get { return _ActionType; }
         set { this._ActionType = value; }
      }
      [ConfigXMLField("mode")]
      public string Mode
      {
         get { return this._Mode; }
         set { _Mode = value; }
      }
   }
}
