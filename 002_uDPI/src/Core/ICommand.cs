/*
 * A named command that packs read or write requests into a byte message according to a
 * configuration element. It also unpacks a transaction response into parameters and a status.
 */
using System;
using uDPI.Configuration;
using uDPI.DataTypes;
using uDPI.DataTypes.Communication;
using TransactionResponse = uDTM.Common.DataContracts.TransactionResponse;

namespace uDPI.Core
{
    public interface ICommand : IDisposable
    {
        String Name
        {
            get;
            set;
        }

        Byte[] Pack(IConfigurationElement configurationElement, DpiList<ReadSpecifier> readSpecifiers);
        Byte[] Pack(IConfigurationElement configurationElement, DpiList<WriteSpecifier> writeSpecifiers);

        /// <summary>
        /// Besides the returned StatusCode, the parsed parameters, error code and error text come
        /// back through out parameters.
        /// </summary>
        StatusCode Unpack(TransactionResponse response, out DpiList<Parameter> responseParameter, out String errorCode, out String errorInfo);
    }
}
