namespace uDPI.Common
{
   using System;
   using System.Diagnostics.CodeAnalysis;
   using uDPI.Configuration;

   /// <summary>
   /// Represents the subscription for live data.
   /// </summary>
   [Serializable]
   public class SubscriptionDefinition : ConfigurationElement
   {
      /// <summary>
      /// Publishing interval for subscription.
      /// </summary>
      [ConfigXMLField("publishingInterval")]
      public uint PublishingInterval { get; set; }

      /// <summary>
      /// Indicates if onload update to be done or not
      /// </summary>
      [ConfigXMLField("updateOnce")]
      public bool UpdateOnce { get; set; }

      /// <summary>
      /// Priority holds the backround priority for the requests received with respect to  communication channel
      /// </summary>
      private string _Priority = "Medium";

      #region Properties

      /// <summary>
      /// Backround priority
      /// </summary>
      [ConfigXMLField("priority")]
      public string Priority
      {
         get 
         {
            return _Priority;
         }
         set 
         {
            _Priority = value;
         }
      }

      #endregion Properties
   }
}
