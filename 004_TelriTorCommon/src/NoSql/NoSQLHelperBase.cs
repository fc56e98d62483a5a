/*
 * Turns a batch of records into documents, groups them into partitions and hands each partition to
 * a caller-supplied insert handler. SaveRecords has two modes: in raw mode the first column holds
 * a whole document that funDocParser turns into an object, and in column mode ProcessRow builds an
 * entity from the record's columns through the factory. When groupByKey is set, ProcessRow files
 * each document under the text of that key's value; otherwise all documents go into one partition.
 * Several partitions with multithreading on go through ProcessDocDbInserts, which runs up to
 * maxThreads handlers at a time on cloned contexts. HandleBatchFailure lets an insert handler
 * retry a failed batch one record at a time or rethrow.
 */
namespace TelriTor.Common.NoSql
{
    using Connectivity;
    using ConsoleApp;
    using Data;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class NoSQLHelperBase
    {
        /// <summary>
        /// When the first column of the first record has this external name, SaveRecords treats
        /// every row's first value as a complete document text.
        /// </summary>
        public const string RAWDOC_COLUMN = "__DOCUMENT__";

        private readonly INoSQLFactory _noSqlFactory;
        private NoSQLType _noSqlType;
        /// <summary>
        /// May be null; SaveRecords then uses 4 threads instead of MaxParallelThreads.
        /// </summary>
        private readonly CloudConnectionBase _connection;
        public int DefaultReqestTimeout = 90; //For request timeout per request of Json way

        public NoSQLHelperBase(NoSQLType type, INoSQLFactory noSQLFactory, CloudConnectionBase connection)
        {
            _connection = connection;
            _noSqlFactory = noSQLFactory;
            NoSQLType = type;
        }

        public NoSQLType NoSQLType
        {
            get { return _noSqlType; }
            private set { _noSqlType = value; }
        }

        /// <summary>
        /// Writes straight to the console through ConsoleUtil, not through specs.Logger; warnings
        /// are shown in dark yellow.
        /// </summary>
        protected internal void FireInfo(string msg)
        {
            ConsoleUtil.WriteLine(msg);
        }

        protected internal void FireWarning(string msg)
        {
            ConsoleUtil.WriteLine(msg, ConsoleColor.DarkYellow);
        }



        /// <summary>
        /// Rows are processed in order and numbered from 1 in error messages. With error handling
        /// enabled, a row that fails to parse or convert goes to AddBadRow and is left out, and the
        /// remaining rows continue. Otherwise the first such failure stops the call with an
        /// exception that names the row and wraps the cause. Nothing is inserted until every row
        /// has been placed in a partition.
        /// </summary>
        public void SaveRecords(QuerySpecs specs, List<Record> rows, INoSQLContext ctx, NoSQLInsertHandler insertHandler, ErrorHandlingOptions errorHandlingOptions, string groupByKey = "", bool usemultiThreading = true,Func<string,object> funDocParser=null)
        {
            List<PartitionDocument> part_docs;
            Dictionary<string, List<PartitionDocument>> partitions = new Dictionary<string, List<PartitionDocument>>();

            bool hasPartition = false;

            if (string.IsNullOrEmpty(groupByKey)) /*No Partition Key specified*/
            {
                // A single fixed partition is created up front and part_docs points at it, so both
                // loops below can add to it directly.
                part_docs = new List<PartitionDocument>();
                partitions.Add("_partition_1", part_docs);
            }
            else/*Game begins If key value found in collection*/
            {
                // part_docs stays null here; ProcessRow points it at the right partition for each
                // row.
                part_docs = null;
                hasPartition = true;
            }

            bool rawLoadMode = false;
            // Only the first record's first column decides the mode for the whole batch. An empty
            // list skips the check, and no handler is called.
            if (rows.Count > 0)
            {
                if (rows[0].Columns[0].ExternalColumnName == RAWDOC_COLUMN)
                {
                    rawLoadMode = true;
                    rows[0].HasRawLoadModeSet = true;
                }
            }


            // Raw documents without a partition key skip ProcessRow. The parsed object is stored
            // as it is, together with its record, whatever type the parser returns.
            if (rawLoadMode && !hasPartition)
            {
                int rowIndex = 0;
                foreach (Record row in rows)
                {
                    rowIndex++; //1 based index
                    if (funDocParser == null)
                    {
                        throw new Exception("Document Parser function was not passed while loading document db! You should never see this.Please contact support@vendor.example");
                    }

                    string rawDoc = row.Values[0].ToString();
                    try
                    {
                        object doc_as_json_entity = funDocParser(rawDoc);
                        part_docs.Add(new PartitionDocument(doc_as_json_entity, row));    
                    }
                    catch (Exception ex)
                    {
                        if (errorHandlingOptions != null && errorHandlingOptions.EnableErrorHandling)
                        {
                            errorHandlingOptions.AddBadRow(row, ex);
                        }
                        else
                        {
                            throw new Exception(
                                $"Document Parsing Failed on Row:{rowIndex} ({ex.Message}) Bad Doc:\n{CommonUtil.Left(rawDoc, 1000)}",
                                ex);
                        }

                    }
                   
                   
                }
            }
            else //Loop over each ADO.NET record to build collection
            {
                int rowIndex = 0;
                foreach (Record row in rows)
                {
                    rowIndex++; //1 based index
                    string doc_debug_info = string.Empty;
                    try
                    { 
                        object doc_as_json_entity = null;
                        // With a partition key, raw documents still go through ProcessRow, so the
                        // key can be read from the parsed entity.
                        if (rawLoadMode)
                        {
                            if (funDocParser == null)
                            {
                                throw new Exception("Document Parser function was not passed while loading document db! You should never see this.Please contact support@vendor.example");
                            }

                            string rawDoc = row.Values[0].ToString();
                            // Kept so the error message can show the document text; in column mode
                            // it stays empty.
                            doc_debug_info = rawDoc;
                            doc_as_json_entity = funDocParser(rawDoc);
                        }

                        ProcessRow(groupByKey, row, hasPartition, partitions, ref part_docs, doc_as_json_entity);
                    }
                    catch (Exception ex)
                    {
                        if (errorHandlingOptions != null && errorHandlingOptions.EnableErrorHandling)
                        {
                            errorHandlingOptions.AddBadRow(row, ex);
                        }
                        else
                        {
                            throw new Exception(
                                $"Document Parsing Failed on Row:{rowIndex} ({ex.Message}) Bad Doc:\n{CommonUtil.Left(doc_debug_info, 1000)}",
                                ex);
                        }

                    }
                }
            }

            /*if multithreding is enabled and partitions is more than 1 the make a sub layer for each partition */
            if (partitions.Count > 1 && usemultiThreading)
            {
                // 4 is the fallback when no connection is given. ProcessDocDbInserts replaces 0 or
                // less with 4 and caps anything above 64.
                int maxThreads = 4;

                if (_connection != null)
                {
                    maxThreads = _connection.MaxParallelThreads;
                }
                ProcessDocDbInserts(specs, ctx, insertHandler, partitions, maxThreads, errorHandlingOptions);
            }
            else
            {
                // With a single partition, or with multithreading off, each non-empty partition is
                // inserted in turn on the caller's thread and context.
                foreach (KeyValuePair<string, List<PartitionDocument>> kvp in partitions)
                {
                    // The row count is logged only when the logger's level compares above
                    // LogType.Info.
                    if (specs.Logger != null && (int)specs.Logger.LogLevel > (int)LogType.Info)
                    {
                        specs.Logger.FireInfo("Row Count: " + kvp.Value.Count + " Keyname: " + kvp.Key);
                    }

                    part_docs = kvp.Value;

                    if (part_docs != null && part_docs.Count > 0)
                    {
                        insertHandler(part_docs, specs, ctx, errorHandlingOptions);
                    }
                }    
            }
            
        }

        /*Fill the document or list as save in partition (having a logic about lookup key*/
        private void ProcessRow(string groupByKey, Record row, bool hasPartition, Dictionary<string, List<PartitionDocument>> partitions, ref List<PartitionDocument> part_docs, object doc_as_raw)
        {
            // Builds or reuses the document for one record and adds it to a partition. part_docs
            // is passed by ref, so with a partition key the caller's variable is left pointing at
            // the partition just used. Without a key it already points at the single partition and
            // is not changed.
            List<IColumnInfo> recordColumns = row.Columns;
            List<object> recordValues = row.Values;

            string groupByKeyValue = "";
            // A parsed document that is not an INoSQLEntity, or no document at all, falls through
            // to building an entity from the record's columns.
            INoSQLEntity noSQLEntity = doc_as_raw is INoSQLEntity ? (INoSQLEntity)doc_as_raw : null;

            if (noSQLEntity != null)
            {
                /*Find Lookup key (Partition key) and get value for it from document*/
                foreach (INoSQLColumn col in noSQLEntity.GetProperties())
                {
                    string pKey = col.ColumnName;
                    object value = col.Value;

                    /*if partition node found in collection then get its value*/
                    if (hasPartition)
                    {
                        if (pKey == groupByKey)
                        {
                            // The key is matched by exact column name. A null value here throws
                            // NullReferenceException, which SaveRecords handles like any other
                            // failed row.
                            groupByKeyValue = value.ToString();
                        }
                    }
                }
            }
            else
            {
                /*Json Document not used so we need to convert row into INoSQLEntity which then converted to Json/Document Entity ready to save in any DocDb*/
                List<INoSQLColumn> columns = new List<INoSQLColumn>();
                // Columns and values are paired by index, so Values needs at least as many entries
                // as Columns.
                for (int index = 0; index <= recordColumns.Count - 1; index++)
                {
                    string colname = recordColumns[index].ExternalColumnName;
                    object value = recordValues[index];

                    var col = _noSqlFactory.CreateNoSQLColumn(NoSQLType, colname, null, value);
                    columns.Add(col);

                    /*if partition node found in collection then get its value*/
                    if (hasPartition && colname == groupByKey)
                    {
                        groupByKeyValue = value.ToString();
                    }
                }
                noSQLEntity = _noSqlFactory.CreateNoSQLEntity(NoSQLType);
                noSQLEntity.SetProperties(columns);
            }

            if (hasPartition)
            {
                /*If collection already contains key value for paritition then fetch it's container*/
                if (partitions.ContainsKey(groupByKeyValue))
                {
                    part_docs = partitions[groupByKeyValue];
                }
                else //Create new container for the partition and add it in collection
                {
                    part_docs = new List<PartitionDocument>();
                    partitions.Add(groupByKeyValue, part_docs);
                }

            }

            part_docs.Add(new PartitionDocument(noSQLEntity, row));
        }

       /*This Function takes each partition and divide it in multiple parts. e.g if partition size already exceeds PART_MAX_DOC_COUNT then it creates mulitple containers to be saved individually*/
       protected static void SaveRecordBulkMultiParts(QuerySpecs specs, INoSQLContext ctx, List<PartitionDocument> list, INoSQLHelper helper, int partSize, ErrorHandlingOptions errorHandlingOptions, int maxThreads = 3)
        {
            // Splits one list into consecutive chunks and inserts them in parallel through the
            // helper's single-thread bulk insert.
            Dictionary<string, List<PartitionDocument>> partitions = new Dictionary<string, List<PartitionDocument>>();
        
            List<PartitionDocument> part_docs=null;
            for (int i = 1; i <= list.Count; i++)
            {
                // A new chunk starts at the first item and at every 1-based position that is a
                // multiple of partSize. Example: 7 items with partSize 3 give _partition_1 with
                // items 1-2, _partition_3 with items 3-5 and _partition_6 with items 6-7. Keys
                // stay unique because each position starts at most one chunk.
                if (i == 1 || i % partSize == 0)
                {
                    part_docs = new List<PartitionDocument>();
                    partitions.Add("_partition_" + i, part_docs);
                }

                part_docs.Add(list[i-1]);
                
            }

                // Each chunk goes to InsertRecordBulkSingleThread, so the parallel work here comes
                // from ProcessDocDbInserts.
                NoSQLInsertHandler insertHandler = helper.InsertRecordBulkSingleThread;

            ProcessDocDbInserts(specs, ctx, insertHandler, partitions, maxThreads, errorHandlingOptions);
        }

       /// <summary>
       /// Runs the handler for each non-empty partition on its own AsyncLoader, maxThreads at a
       /// time. After starting that many runs it waits for all of them before starting more, and
       /// after the loop it waits for the rest. Each run gets its own clone of ctx, disposed when
       /// the run ends, so ctx must implement ICloneable and its clones IDisposable. Failures are
       /// collected, and one is rethrown only after every started run has been waited on.
       /// </summary>
       private static void ProcessDocDbInserts(QuerySpecs specs, INoSQLContext ctx, NoSQLInsertHandler insertHandler, Dictionary<string, List<PartitionDocument>> partitions, int maxThreads, ErrorHandlingOptions errorHandlingOptions)
       {
           /*.Net v2 Multi Thread Block : START*/

           List<AsyncLoader> loaderList = new List<AsyncLoader>();

           // 0 or less falls back to 4 and anything above 64 is capped at 64; the result also
           // sizes waitHandles.
           if (maxThreads <= 0)
           {
               maxThreads = 4;
           }
           if (maxThreads > 64)
           {
               maxThreads = 64;
           }

           int singleSize = maxThreads;
           // One slot per concurrent run; idx picks the next free slot and returns to 0 after each
           // full wait.
           System.Threading.WaitHandle[] waitHandles = new System.Threading.WaitHandle[singleSize];

           List<Exception> exceptions = new List<Exception>();

           int idx = 0;
           foreach (KeyValuePair<string, List<PartitionDocument>> kvp in partitions)
           {
               string nodeValue = kvp.Key;
               List<PartitionDocument> part_docs = kvp.Value;

               if (part_docs != null && part_docs.Count > 0)
               {

                   /*.Net v2 Multi Thread Block : START*/

                   System.Threading.EventWaitHandle doneEvent = new System.Threading.EventWaitHandle(false, System.Threading.EventResetMode.ManualReset);

                   /*.Net v2 Multi Thread Block : END*/

                   INoSQLContext ctxClone = (INoSQLContext)((ICloneable)ctx).Clone();
                   //Instance info of each partition and callback method/events
                   AsyncLoader loader = new AsyncLoader(delegate (WaitingArgument arg)
                   {
                       /*.Net v2 Multi Thread Block : START*/
                       try
                       {
                           // The partition list is read back from the argument as
                           // List<PartitionDocument>; the as cast yields null if it holds another
                           // type.
                           insertHandler(arg.Record as List<PartitionDocument>, specs, ctxClone, errorHandlingOptions);

                       }
                       catch (Exception ex)
                       {
                           // The failure is recorded instead of rethrown, so it surfaces from this
                           // method after the waits rather than inside the loader.
                           exceptions.Add(ex);
                       }
                       finally
                       {
                            ((IDisposable)ctxClone) .Dispose();
                       }

                   },
                   delegate
                   {
                       // Manual reset keeps the event signalled, so a later wait on the same
                       // handle returns at once.
                       doneEvent.Set();
                   }
                   );

                   //save this instance in waitHandles array
                   waitHandles[idx] = doneEvent;
                   idx++;

                   if (specs.Logger != null && (int)specs.Logger.LogLevel > (int)LogType.Info)
                   {
                       specs.Logger.FireInfo("Saving records in " + nodeValue);
                   }

                   // The partition list is handed to the loader before Start.
                   loader.InputData = part_docs;
                   loaderList.Add(loader);

                   //Start Asynchronous process
                   loader.Start(null, false);

                   // Once maxThreads runs are in flight, every slot is waited on before any new
                   // run starts, so one slow partition holds up the next group.
                   if (loaderList.Count > 0 && loaderList.Count >= singleSize)
                   {
                       foreach (System.Threading.WaitHandle waitHandle in waitHandles)
                           waitHandle.WaitOne();

                       idx = 0;

                       /*.Net v2 Multi Thread Block : END*/


                       /*Clear Loader Object after finish all operation*/
                       loaderList.Clear();
                   }
               }
           }

           /*.Net v2 Multi Thread Block*/
           if (loaderList.Count > 0)
           {
               // Fewer than maxThreads runs may remain, and only the first loaderList.Count slots
               // belong to them. Example: 10 partitions with maxThreads 4 wait in groups of 4 and
               // 4, then here on slots 0 and 1.
               System.Threading.WaitHandle[] whs = new System.Threading.WaitHandle[loaderList.Count];
               Array.Copy(waitHandles, whs, loaderList.Count);
               foreach (System.Threading.WaitHandle waitHandle in whs)
                   waitHandle.WaitOne();

               idx = 0;

               /*.Net v2 Multi Thread Block : END*/


               /*Clear Loader Object after finish all operation*/
               loaderList.Clear();
           }

           /*Multi-thread part end*/


           if (exceptions.Count > 0)
           {
               // Only the first recorded failure is rethrown; any others are dropped.
               throw exceptions[0];
           }
       }

       /// <summary>
       /// Adds one batch of read entities to recordList, counts its entities in ProcessedRows and
       /// one batch in ProcessedBatch, and returns the batch's entity count.
       /// </summary>
       protected int AddResultToList(QuerySpecs specs,List<INoSQLEntity> recordList, List<INoSQLEntity> noSQLEntities)
       {
           specs.ProcessedRows += noSQLEntities.Count;
           specs.ProcessedBatch += 1;
           recordList.AddRange(noSQLEntities);
           return noSQLEntities.Count;
       }

        protected static void HandleBatchFailure(QuerySpecs specs, IEnumerable<PartitionDocument> rows, INoSQLContext ctx, ErrorHandlingOptions errorHandlingOptions, Exception ex, INoSQLHelper helper)
        {
            //Convert PartitionDocument --> Record
            List<Record> listRecord = new List<Record>();
            // Maps each document back to the record it came from. A null rows gives an empty list,
            // so a retry has nothing to redo, but the rethrow rules below still apply.
            if (rows != null)
            {
                listRecord.AddRange(rows.Select(doc=>doc.Record));
            }

            HandleBatchFailure(specs, listRecord, ctx, errorHandlingOptions, ex, helper);
        }

        protected static void HandleBatchFailure(QuerySpecs specs, IEnumerable<Record> rows, INoSQLContext ctx, ErrorHandlingOptions errorHandlingOptions, Exception ex, INoSQLHelper helper)
        {
            // Rethrowing is avoided only when error handling is enabled and both
            // SupportRowByRowOnBatchFail and SwitchToRowByRowOnBatchFail are set. In that case
            // each record is saved again on its own, and records that still fail go to AddBadRow.
            // Every other combination logs a warning when a logger exists and rethrows ex.
            if (errorHandlingOptions != null)
            {
                if (errorHandlingOptions.EnableErrorHandling)
                {
                    if (errorHandlingOptions.SupportRowByRowOnBatchFail)
                    {

                        if (!errorHandlingOptions.SwitchToRowByRowOnBatchFail)
                        {

                            // These two warnings need a level above LogType.Warning; the other
                            // branches warn whenever a logger exists.
                            if (specs.Logger != null && (int)specs.Logger.LogLevel > (int)LogType.Warning)
                            {
                                specs.Logger.FireWarning("Batch insert failed. Rows will not be inserted one by one. Please set 'Switch to row by row on Batch fail' options to enable slow inserts any problems occured.");
                            }

                            throw ex;
                        }
                        else
                        {
                            if (specs.Logger != null && (int)specs.Logger.LogLevel > (int)LogType.Warning)
                            {
                                specs.Logger.FireWarning("Batch insert failed for the current batch. Now, rows will be inserted one by one and any failed records will be redirected to defined error output based on your settings");
                            }
                        }


                        foreach (Record row in rows)
                        {
                            try
                            {
                                // A one-record list keeps any failure tied to exactly that record.
                                helper.SaveRecords(specs, new List<Record>() { row }, ctx, null);
                            }
                            catch (Exception ex2)
                            {
                                errorHandlingOptions.AddBadRow(row, ex2);
                            }
                        }
                    }
                    else
                    {
                        if (specs.Logger != null)
                        {
                            specs.Logger.FireWarning("Batch insert failed. Rows will not be inserted one by one. Please set 'Switch to row by row on Batch fail' options to enable slow inserts or Enable Error Handling to Redirect those batch rows to error output.");
                        }

                        throw ex;
                    }
                }
                else
                {
                    if (specs.Logger != null)
                    {
                        specs.Logger.FireWarning("Batch insert failed. Rows will not be inserted one by one. Please set 'Switch to row by row on Batch fail' options to enable slow inserts or Enable Error Handling to Redirect those batch rows to error output.");
                    }

                    throw ex;
                }
            }
            else
            {
                if (specs.Logger != null)
                {
                    specs.Logger.FireWarning("Batch insert failed. Rows will not be inserted one by one. Please set 'Switch to row by row on Batch fail' options to enable slow inserts or Enable Error Handling to Redirect those batch rows to error output.");
                }

                throw ex;
            }
        }
    }

    /// <summary>
    /// Pairs a prepared document with the record it came from, so HandleBatchFailure can trace a
    /// failed insert back to its source row. LookupQuery is set only by the three-argument
    /// constructor and is otherwise null.
    /// </summary>
    public class PartitionDocument
    {
        public object Document;
        public Record Record;
        public string LookupQuery;

        public PartitionDocument(object doc, Record record)
        {
            this.Document = doc;
            this.Record = record;
        }

        public PartitionDocument(object doc, Record record, string lookupQry)
        {
            this.Document = doc;
            this.Record = record;
            this.LookupQuery = lookupQry;
        }
    }
}
