/*
 * Batched, asynchronous access to device data. After Initialize with a configuration path,
 * BeginRead and BeginWrite take an OperationContext and a list of specifiers and return an
 * IAsyncResult. EndRead or EndWrite turns that IAsyncResult into a list of results, and Cancel
 * takes the same IAsyncResult. Upload, download and per-command groupings come back as maps from a
 * string to lists of names.
 */
using System;
using System.Collections.Generic;
using uDPI.Common;
using uDPI.DataTypes;
using uDPI.Delegates;
namespace uDPI.DataAccess
{
    public interface IDataSource : IDisposable
    {
        bool Initialize(string configFilePath);

        bool UnInitialize();

        IAsyncResult BeginRead(OperationContext context, DpiList<ReadSpecifier> itemsToRead, AsyncCallback callback, object asyncState);

        DpiList<ReadResult> EndRead(IAsyncResult asyncResult);

        IAsyncResult BeginWrite(OperationContext context, DpiList<WriteSpecifier> itemsToWrite, AsyncCallback callback, object asyncState);

        DpiList<WriteResult> EndWrite(IAsyncResult asyncResult);

        void Cancel(IAsyncResult asyncResult);

        /// <summary>
        /// The handler returns a bool, so the raiser gets back a result for the changed counter
        /// parameter.
        /// </summary>
        event DeviceConfigurationChangeEventDelegate DeviceConfigurtionChanged;

        Dictionary<string, List<string>> GetUploadItemsInChronologicalOrder();

        Dictionary<string, List<string>> GetDownloadItemsInChronologicalOrder();

        Dictionary<string, List<string>> GroupVariablesByCommand(List<ReadSpecifier> itemCollection,
                                                                 Operations operation);
    }

}
