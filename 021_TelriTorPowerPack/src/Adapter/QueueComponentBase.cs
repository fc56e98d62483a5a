/*
 * Adapts the SQL-style data component base to message queues, for use as either a source or a
 * destination. The constructor reassigns the inherited property keys and texts in queue terms.
 * CreateDefaultProperties then adds queue settings that depend on the component type and on
 * whether the subclass implements ISupportQueueAttributes. LoadRequestInfo stores the
 * QueueDataRequest that the QueueRequest cast and ValidateColumnsForAction read, so it must run
 * before either is used. The keys, defaults and branches in CreateDefaultProperties and
 * LoadRequestInfo mirror each other and have to be kept in step.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using System;
using System.Collections.Generic;
using TelriTor.Common.Data;
using TelriTor.Common.Data.Queue;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter
{
    public class QueueComponentBase : SqlDataComponentBase
    {
        private const string PROP_VISIBILITY_TIMEOUT = "VisibilityTimeout";
        private const string PROP_VISIBILITY_TIMEOUT_DESC = "Visibility timeout for received messages (-1 uses the queue default).";
        private const string PROP_MAX_RETRY_ON_NULL_MESSAGE = "MaxRetryOnNullMessage";
        private const string PROP_MAX_RETRY_ON_NULL_MESSAGE_DESC = "Number of retries when no message is returned.";
        private const string PROP_OUTPUT_AS_LOCAL_TIME = "OutputAsLocalTime";
        private const string PROP_OUTPUT_AS_LOCAL_TIME_DESC = "Output date/time values as local time.";
        private const string PROP_FETCH_ATTRIBUTES = "FetchAttributes";
        private const string PROP_FETCH_ATTRIBUTES_DESC = "Fetch message attributes.";
        private const string PROP_ATTRIBUTE_NAMES = "AttributeNames";
        private const string PROP_ATTRIBUTE_NAMES_DESC = "Names of message attributes.";
        private const string PROP_OUTPUT_ALL_ATTRIBUTES = "OutputAllAttributes";
        private const string PROP_OUTPUT_ALL_ATTRIBUTES_DESC = "Output all message attributes.";

        /// <summary>
        /// Reassigns the inherited key and text fields after the base constructor has run.
        /// batchSizeDefault is also kept as PROP_BATCHSIZE_DEFAULT, and MaxRows defaults to 0,
        /// which its text defines as reading all messages.
        /// </summary>
        protected QueueComponentBase(string className, ComponentType componentType,
            bool supportErrorOutput, bool supportConnection, bool supportExternalMetadata,
            bool isAsyncTransform, int batchSizeDefault, string batchSizeDesc)
            : base(className, componentType, supportErrorOutput, supportConnection, supportExternalMetadata,
                isAsyncTransform, batchSizeDefault, batchSizeDesc)
        {
            PROP_ACCESSMODE = "";
            PROP_TABLENAME = "TableName";
            PROP_TABLENAME_DESC = "Queue name";
            PROP_BATCHSIZE = "BatchSize";
            PROP_BATCHSIZE_DESC = "Number of messages processed in a single request.";
            PROP_BATCHSIZE_DEFAULT = batchSizeDefault;
            PROP_MAXROWS = "MaxRows";
            PROP_MAXROWS_DESC = "Maximum number of messages to read (0 reads all).";
            PROP_MAXROWS_DEFAULT = 0;
            PROP_QUERY = "";
        }

        protected bool FetchAttributes { get; set; }

        protected int VisibilityTimeout { get; set; }

        /// <summary>
        /// Typed view of the inherited SqlRequest; it holds a queue request only after
        /// LoadRequestInfo has stored one there.
        /// </summary>
        private QueueDataRequest QueueRequest
        {
            get { return (QueueDataRequest)SqlRequest; }
        }

        protected override void CreateDefaultProperties()
        {
            base.CreateDefaultProperties();
            // Sources get a visibility timeout of -1, 0 retries on an empty receive, and
            // local-time output off. Attribute settings are added only for subclasses implementing
            // ISupportQueueAttributes, and they output all attributes by default.
            if (ComponentType == ComponentType.SourceAdapter)
            {
                CreatePropertySafe(PROP_VISIBILITY_TIMEOUT, PROP_VISIBILITY_TIMEOUT_DESC, -1, "", true);
                CreatePropertySafe(PROP_MAX_RETRY_ON_NULL_MESSAGE, PROP_MAX_RETRY_ON_NULL_MESSAGE_DESC, 0, "", true);
                CreatePropertySafe(PROP_OUTPUT_AS_LOCAL_TIME, PROP_OUTPUT_AS_LOCAL_TIME_DESC, false, "", true);
                if (SupportQueueAttributes)
                {
                    CreatePropertySafe(PROP_FETCH_ATTRIBUTES, PROP_FETCH_ATTRIBUTES_DESC, false, "", true);
                    CreatePropertySafe(PROP_ATTRIBUTE_NAMES, PROP_ATTRIBUTE_NAMES_DESC, "", "", true);
                    CreatePropertySafe(PROP_OUTPUT_ALL_ATTRIBUTES, PROP_OUTPUT_ALL_ATTRIBUTES_DESC, true, "", true);
                }
            }
            // Destinations get only the visibility timeout, plus the attribute-name list when
            // attributes are supported.
            if (ComponentType == ComponentType.DestinationAdapter)
            {
                CreatePropertySafe(PROP_VISIBILITY_TIMEOUT, PROP_VISIBILITY_TIMEOUT_DESC, -1, "", true);
                if (SupportQueueAttributes)
                {
                    CreatePropertySafe(PROP_ATTRIBUTE_NAMES, PROP_ATTRIBUTE_NAMES_DESC, "", "", true);
                }
            }
        }

        /// <summary>
        /// True when the concrete component implements ISupportQueueAttributes; the check uses none
        /// of that interface's members.
        /// </summary>
        protected bool SupportQueueAttributes
        {
            get { return this is ISupportQueueAttributes; }
        }

        /// <summary>
        /// requestCreator lets each queue component supply its own QueueDataRequest type. The
        /// fallbacks passed to GetProperty below repeat the defaults given to CreatePropertySafe.
        /// </summary>
        protected void LoadRequestInfo(Func<QueueDataRequest> requestCreator)
        {
            SqlRequest = requestCreator();
            QueueRequest.WriteMode = default(SqlDataWriteMode);
            // Any component type other than SourceAdapter, not only DestinationAdapter, takes the
            // else branch.
            if (ComponentType == ComponentType.SourceAdapter)
            {
                LoadSqlRequestInfoForSource();
                QueueRequest.VisibilityTimeout = GetProperty(PROP_VISIBILITY_TIMEOUT, -1);
                QueueRequest.MaxRetryOnNullMessage = GetProperty(PROP_MAX_RETRY_ON_NULL_MESSAGE, 0);
                QueueRequest.OutputAsLocalTime = GetProperty(PROP_OUTPUT_AS_LOCAL_TIME, false);
                if (SupportQueueAttributes)
                {
                    QueueRequest.FetchAttributes = GetProperty(PROP_FETCH_ATTRIBUTES, false);
                    QueueRequest.AttributeNames = this.GetProperty<string>(PROP_ATTRIBUTE_NAMES, "");
                    QueueRequest.OutputAllAttributes = GetProperty(PROP_OUTPUT_ALL_ATTRIBUTES, true);
                }
            }
            else
            {
                LoadSqlRequestInfoForDestination();
                QueueRequest.VisibilityTimeout = GetProperty(PROP_VISIBILITY_TIMEOUT, -1);
                QueueRequest.AttributeNames = this.GetProperty<string>(PROP_ATTRIBUTE_NAMES, "");
                if (SupportQueueAttributes)
                {
                    // A destination fetches attributes exactly when names were given.
                    // "Priority,Sender" sets FetchAttributes to true; an empty or null string sets
                    // it to false.
                    QueueRequest.FetchAttributes = !string.IsNullOrEmpty(QueueRequest.AttributeNames);
                }
            }
        }

        /// <summary>
        /// Returns VS_NEEDSNEWMETADATA when the queue's current columns, read through the supplied
        /// connection for the loaded QueueRequest, differ from the input's external columns.
        /// Otherwise it returns VS_ISVALID.
        /// </summary>
        protected DTSValidationStatus ValidateColumnsForAction(Func<ISqlDataConnection> getConnInst)
        {
            IDTSInput100 input = GetInput();
            List<IColumnInfo> metaColumns = getConnInst().GetMetaData(QueueRequest);
            var externalColumnNames = new List<string>();
            foreach (IDTSExternalMetadataColumn100 extCol in input.ExternalMetadataColumnCollection)
            {
                // External columns with empty names are left out of the count.
                if (!string.IsNullOrEmpty(extCol.Name))
                    externalColumnNames.Add(extCol.Name);
            }

            // The count check catches extra external columns that the name check below would miss.
            // Metadata [Body, MessageId] against external [Body, MessageId, Extra] compares 2 with
            // 3 and fails here, even though every metadata name would be found.
            if (externalColumnNames.Count != metaColumns.Count)
                return DTSValidationStatus.VS_NEEDSNEWMETADATA;

            // With equal counts, a single metadata name missing from the external columns means
            // the two sets differ.
            foreach (var col in metaColumns)
            {
                if (SsisHelper.GetExternalColumnByName(input, col.Name, false) == null)
                    return DTSValidationStatus.VS_NEEDSNEWMETADATA;
            }
            return DTSValidationStatus.VS_ISVALID;
        }
    }
}
