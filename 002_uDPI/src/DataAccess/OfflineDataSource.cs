namespace uDPI.DataAccess
{
   using System;
   using uDPI.Common;
   using uDPI.Communication;
   using uDPI.Configuration;
   using uDPI.Core;
   using uDPI.DataTypes;
   using uDPI.DataTypes.DataValues;
   using uDPI.Log;
   using uDPI.Util;

   /// <summary>
   /// This class provides the interface to read and write data values through the
   /// offline communication channel.
   /// On initialization it writes the default values of the configured upload items
   /// to the offline data.
   /// </summary>
   public class OfflineDataSource : DataSource
   {
      /// <summary>
      /// pointer to offline communication channel
      /// </summary>
      private IOfflineCommunicationChannel _CommunicationChannel = null;

      /// <summary>
      /// Constructor that initializes the class member variables.
      /// </summary>
      /// <param name="communicationChannel">The communication channel.</param>
      /// <param name="container">The container.</param>
      /// <param name="log">The log.</param>
      public OfflineDataSource(IOfflineCommunicationChannel communicationChannel, IDPIContainer container, ILogger log)
         : base(container, log)
      {
         _CommunicationChannel = communicationChannel;
      }

      /// <summary>
      /// Initializes the specified configuration file path.
      /// </summary>
      /// <param name="configFilePath">Config File Path</param>
      /// <returns>Initialize Flag.</returns>
      public override bool Initialize(string configFilePath)
      {
         bool retVal = base.Initialize(configFilePath);

         if (!retVal)
         {
            _Logger.Error("OfflineDataSource::Initialize:DataSource initialize failed, return false", LogType.Application);
            return false;
         }

         retVal = LoadDefaultConfiguration();

         if (!retVal)
         {
            _Logger.Error("OfflineDataSource::Initialize:Failed to load the default value to offline dataSet, return false", LogType.Application);
            return false;
         }
         return retVal;
      }

      /// <summary>
      /// Reads the requested items through the offline communication channel.
      /// </summary>
      /// <param name="context">The operation context.</param>
      /// <param name="itemsToRead">
      /// An array of parameters that should be read 
      /// and optional restrictions that apply when reading the values.
      /// </param>
      /// <param name="values">List of reading data.</param>
      protected void Read(
          OperationContext context,
          DpiList<ReadSpecifier> itemsToRead,
          out DpiList<ReadResult> values)
      {
         values = new DpiList<ReadResult>();

         if (itemsToRead == null)
         {
            _Logger.Error("OfflineDataSource:Read: No upload items found in FDA Configuration to read.", LogType.Application);
            return;
         }

         foreach (ReadSpecifier readSpecifier in itemsToRead)
         {
            if (readSpecifier == null || string.IsNullOrEmpty(readSpecifier.Name))
            {
               continue;
            }

            IAsyncResult asyncResult = _CommunicationChannel.BeginRead(readSpecifier, null, null);
            ReadResult value = _CommunicationChannel.EndRead(asyncResult);
            values.Add(value);
         }
      }

      /// <summary>
      /// Writes the given items through the offline communication channel.
      /// </summary>
      /// <param name="context">The operation context.</param>
      /// <param name="itemsToWrite">
      /// An array of parameters that should be written and optional restrictions that apply 
      /// when writing the values.
      /// </param>
      /// <param name="results">Result of the write operation.</param>
      protected void Write(OperationContext context, DpiList<WriteSpecifier> itemsToWrite, out DpiList<WriteResult> results)
      {
         results = new DpiList<WriteResult>();
         int itemIndex = 0;

         if (itemsToWrite == null)
         {
            _Logger.Error("OfflineDataSource::Write: No upload items found in FDA Configuration to write.", LogType.Application);
            return;
         }

         foreach (WriteSpecifier writeSpecifier in itemsToWrite)
         {
            if (writeSpecifier == null || string.IsNullOrEmpty(writeSpecifier.Name))
            {
               continue;
            }

            WriteResult writeResult = new WriteResult(writeSpecifier.Name, StatusCode.Good, null);

            itemIndex++;
            if (writeSpecifier.Value == null)
            {
               writeResult.StatusCode = StatusCode.BadTypeMismatch;
               results.Add(writeResult);
               continue;
            }
            IAsyncResult asyncResult = _CommunicationChannel.BeginWrite(writeSpecifier, null, null);
            results.Add(_CommunicationChannel.EndWrite(asyncResult));
         }
      }

      /// <summary>
      /// Loads the default configuration.
      /// </summary>
      protected bool LoadDefaultConfiguration()
      {
         if (_FDAConfiguration == null)
         {
            _Logger.Error("OfflineDataSource::LoadDefaultConfiguration: Failed to Load default configuration. FDA Configuration object is null.", LogType.Application);
            return false;
         }

         DpiList<ReadSpecifier> itemsToRead = _FDAConfiguration.GetUploadItems();
         if (itemsToRead == null)
         {
            _Logger.Info("OfflineDataSource::LoadDefaultConfiguration: No upload items found in FDA Configuration. No default data is updated for offline database", LogType.Application);
            return false;
         }

         DpiList<WriteSpecifier> itemsToWrite = new DpiList<WriteSpecifier>();
         DpiList<WriteResult> results = new DpiList<WriteResult>();

         foreach (ReadSpecifier readSpecifier in itemsToRead)
         {
            if (readSpecifier == null || string.IsNullOrEmpty(readSpecifier.Name))
            {
               continue;
            }

            VariableDefinition variableDefinition = _FDAConfiguration.GetVariableDefinition(readSpecifier.Name);
            if (variableDefinition == null)
            {
               _Logger.Error(string.Format("OfflineDataSource::LoadDefaultConfiguration: FDAVariable definition is not found for the item {0}", readSpecifier.Name), LogType.Application);
               continue;
            }

            if (string.IsNullOrEmpty(variableDefinition.DefaultValue))
            {
               continue;
            }

            DataValue defaultValue = DataValue.GetDataValue(DPIUtility.GetDataType(variableDefinition.DataType), variableDefinition.DefaultValue);
            WriteSpecifier writeSpecifier = new WriteSpecifier(readSpecifier.Name, defaultValue);

            itemsToWrite.Add(writeSpecifier);
         }

         OperationContext context = new OperationContext();
         context.OperationMode = uDPI.Common.OperationMode.Offline;
         Write(context, itemsToWrite, out results);

         return true;
      }

      /// <summary>
      /// Dispose any unmanaged resources held
      /// </summary>
      /// <param name="disposing">
      /// True if the the Dispose method was called by the client application.
      ///  False if the Dispose method was called by the GC when finalizing.
      /// </param>
      protected override void Dispose(bool disposing)
      {
         if (disposing)
         {
            _CommunicationChannel.Dispose();
            _CommunicationChannel = null;
         }

         base.Dispose(disposing);
      }

      /// <summary>
      /// Read data from offline data source
      /// </summary>
      /// <param name="readRequest">Dpi Read Request</param>
      protected override void Read(DPIReadRequest readRequest)
      {
         if (readRequest.ReadSpecifiers == null || readRequest.AsyncResult == null)
         {
            _Logger.Error("OfflineDataSource::Read:Invalid Arguments received, failed to read the parameter", LogType.Application);
         }
         else
         {
            DpiList<ReadResult> results;
            Read(readRequest.Context, readRequest.ReadSpecifiers, out results);
            (readRequest.AsyncResult as DpiAsyncOperation<DpiList<ReadResult>>).Complete(results);
         }
      }

      /// <summary>
      /// Write data to offline data source
      /// </summary>
      /// <param name="writeRequest">Dpi Write Request</param>
      protected override void Write(DPIWriteRequest writeRequest)
      {
         if (writeRequest.WriteSpecifiers == null || writeRequest.AsyncResult == null)
         {
            _Logger.Error("OfflineDataSource::Read:Invalid Arguments received, failed to write the parameter", LogType.Application);
         }
         else
         {
            DpiList<WriteResult> results;
            Write(writeRequest.Context, writeRequest.WriteSpecifiers, out results);
            (writeRequest.AsyncResult as DpiAsyncOperation<DpiList<WriteResult>>).Complete(results);
         }
      }

   }
}
