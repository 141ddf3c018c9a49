namespace uDPI.Common
{
   using System;

   /// <summary>
   /// Represents the container definition.
   /// </summary>
   [Serializable]
   [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1040:AvoidEmptyInterfaces", Justification = "This is a container class that serves the purpose of grouping all ContainerDefinition.")]
   public class ContainerDefinition : ControlDefinition
   {
      #region Constructors

      /// <summary>
      /// Initializes a new instance of the <see cref="ContainerDefinition"/> class.
      /// </summary>
      public ContainerDefinition()
      {
      }

      #endregion Constructors
   }
}
