namespace uDPI.Common
{
   using System;

   /// <summary>
   /// Represents the layout definition.
   /// </summary>
   [Serializable]
   [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1040:AvoidEmptyInterfaces", Justification = "This is a container class that serves the purpose of grouping all containers.")]
   public class LayoutDefinition : ContainerDefinition
   {
      #region Constructors

      /// <summary>
      /// Initializes a new instance of the <see cref="LayoutDefinition"/> class.
      /// </summary>
      public LayoutDefinition()
      {
      }

      #endregion Constructors
   }
}
