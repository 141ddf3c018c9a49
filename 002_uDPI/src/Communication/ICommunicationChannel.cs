/*
 * Asynchronous connect and disconnect for a device channel, in the Begin/End pattern. Each Begin
 * call returns an IAsyncResult that is passed to the matching End call to obtain its response.
 */
using System;
using uDPI.DataTypes.Communication;

namespace uDPI.Communication
{
    public interface ICommunicationChannel : IDisposable
    {

        IAsyncResult BeginEnableCommunication(ConnectRequest connectRequest, AsyncCallback asyncCallback, object asyncState);

        ConnectResponse EndEnableCommunication(IAsyncResult asyncResult);

        IAsyncResult BeginDisableCommunication(DisconnectRequest disconnectRequest, AsyncCallback asyncCallback, object asyncState);

        DisconnectResponse EndDisableCommunication(IAsyncResult asyncResult);
    }
}
