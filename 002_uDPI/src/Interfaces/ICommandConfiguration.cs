using uDPI.Configuration;
using uDPI.Core;
using uDPI.DataTypes;

namespace uDPI.Interfaces
{
    public interface ICommandConfiguration
    {
        ICommand GetCommand(string commandName);

        string GetCommandNameByItem(string itemName, Operations operation);

        /// <summary>
        /// Gets a collection a request parameters.
        /// </summary>
        /// <param name="transaction">the transaction to search.</param>
        /// <returns>A collection of request parameters.</returns>
        DpiList<Parameter> GetRequestParameters(IConfigurationElement transaction);

        /// <summary>
        /// Gets the reply parameters.
        /// </summary>
        /// <param name="transaction">the transaction to search.</param>
        /// <returns>A collection of reply parameters</returns>
        DpiList<Parameter> GetReplyParameters(IConfigurationElement transaction);

        /// <summary>
        /// Gets the device configuration parameters for Feature and formatter.
        /// </summary>
        /// <returns>Collection of Read Items.</returns>
        DpiList<ReadSpecifier> GetDeviceConfigurationParameters();
        
    }
}
