/*
 * Adds single-item reads and writes to the base channel, again as Begin/End pairs. Each End call
 * takes the IAsyncResult from its own Begin call and returns a ReadResult or a WriteResult.
 */
using System;
using uDPI.DataTypes;
using uDPI.DataTypes.Communication;

namespace uDPI.Communication
{
    public interface IOfflineCommunicationChannel : ICommunicationChannel
    {        
        IAsyncResult BeginRead(ReadSpecifier readRequest, AsyncCallback asyncCallback, object asyncState);

        ReadResult EndRead(IAsyncResult asyncResult);

        IAsyncResult BeginWrite(WriteSpecifier writeRequest, AsyncCallback asyncCallback, object asyncState);

        WriteResult EndWrite(IAsyncResult asyncResult);        
    }
}
