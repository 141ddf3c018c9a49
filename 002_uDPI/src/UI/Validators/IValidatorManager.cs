using System;
using System.Collections.Generic;
using uDPI.Common;

namespace uDPI.UI.Validators
{
    /// <summary>
    /// Manager to provide validation to any operations.
    /// </summary>
    public interface IValidatorManager : IDisposable
    {
        /// <summary>
        /// Initializes this instance.
        /// </summary>
        bool Initialize();

        /// <summary>
        /// Subscribe the validator.
        /// </summary>
        /// <param name="validators">The validators.</param>
        /// <param name="operationMode">The operation mode.</param>
        string Subscribe(List<string> validators, OperationMode operationMode);

        /// <summary>
        /// Unsubscribe the device ID.
        /// </summary>
        /// <param name="subscriptionId">The subscription ID.</param>
        void Unsubscribe(string subscriptionId);

        /// <summary>
        /// Gets the <see cref="IValidator"/> with the specified name.
        /// </summary>
        /// <value>The <see cref="IValidator"/>.</value>
        IValidator GetValidator(string name);
    }
}
