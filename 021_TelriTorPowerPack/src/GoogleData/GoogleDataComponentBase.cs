using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.GoogleData.Common;
using TelriTor.GoogleData.GoogleAnalytics;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.GoogleData
{
    /// <summary>
    /// Base of the Google data sources, written from the source that derives from it: the report
    /// settings as custom properties (see Consts), the output columns from the first page of the
    /// report, and the report's rows, page by page and profile by profile, into the output.
    /// </summary>
    public class GoogleDataComponentBase : PipelineComponentBase
    {
        /// <summary>
        /// Loaded once in PreExecute and read by PrimeOutput, so property values are fixed for the
        /// whole run.
        /// </summary>
        GoogleDataRequest _request;

        /// <summary>
        /// The component always has a connection and external metadata, and is never an
        /// asynchronous transform.
        /// </summary>
        protected GoogleDataComponentBase(string className, ComponentType componentType, bool supportErrorOutput)
            : base(className, componentType, supportErrorOutput, supportConnection: true, supportExternalMetadata: true, isAsyncTransform: false)
        {
        }

        GoogleDataConnection Connection
        {
            // m_connection is set by AcquireConnections as a GoogleDataConnection. Any other
            // connection type fails this cast with InvalidCastException.
            get { return (GoogleDataConnection)m_connection; }
        }

        /// <summary>
        /// The enum-valued settings get an enum picker in the designer. The shared default
        /// properties are created after the report's own.
        /// </summary>
        protected void CreateCustomProperties()
        {
            SsisHelper.SetPropEditor_EnumPicker(CreatePropertySafe(Consts.PROP_QUERY_MODE, Consts.PROP_QUERY_MODE_DESC, Consts.PROP_QUERY_MODE_DEFAULT), typeof(GoogleDataQueryMode));
            SsisHelper.SetPropEditor_EnumPicker(CreatePropertySafe(Consts.PROP_QUERY_TEMPLATE, Consts.PROP_QUERY_TEMPLATE_DESC, Consts.PROP_QUERY_TEMPLATE_DEFAULT), typeof(GoogleDataQueryTemplate));
            CreatePropertySafe(Consts.PROP_QUERY_URL, Consts.PROP_QUERY_URL_DESC, Consts.PROP_QUERY_URL_DEFAULT);
            CreatePropertySafe(Consts.PROP_QUERY_BODY, Consts.PROP_QUERY_BODY_DESC, Consts.PROP_QUERY_BODY_DEFAULT);
            CreatePropertySafe(Consts.PROP_PROFILE_ID, Consts.PROP_PROFILE_ID_DESC, Consts.PROP_PROFILE_ID_DEFAULT);
            SsisHelper.SetPropEditor_EnumPicker(CreatePropertySafe(Consts.PROP_DATE_RANGE_TYPE, Consts.PROP_DATE_RANGE_TYPE_DESC, Consts.PROP_DATE_RANGE_TYPE_DEFAULT), typeof(DateRangeType));
            CreatePropertySafe(Consts.PROP_START_DATE, Consts.PROP_START_DATE_DESC, Consts.PROP_START_DATE_DEFAULT);
            CreatePropertySafe(Consts.PROP_END_DATE, Consts.PROP_END_DATE_DESC, Consts.PROP_END_DATE_DEFAULT);
            CreatePropertySafe(Consts.PROP_DIMENSIONS, Consts.PROP_DIMENSIONS_DESC, Consts.PROP_DIMENSIONS_DEFAULT);
            CreatePropertySafe(Consts.PROP_METRICS, Consts.PROP_METRICS_DESC, Consts.PROP_METRICS_DEFAULT);
            CreatePropertySafe(Consts.PROP_SORT_BY, Consts.PROP_SORT_BY_DESC, Consts.PROP_SORT_BY_DEFAULT);
            CreatePropertySafe(Consts.PROP_FILTERS, Consts.PROP_FILTERS_DESC, Consts.PROP_FILTERS_DEFAULT);
            CreatePropertySafe(Consts.PROP_SEGMENT, Consts.PROP_SEGMENT_DESC, Consts.PROP_SEGMENT_DEFAULT);
            SsisHelper.SetPropEditor_EnumPicker(CreatePropertySafe(Consts.PROP_SAMPLING_LEVEL, Consts.PROP_SAMPLING_LEVEL_DESC, Consts.PROP_SAMPLING_LEVEL_DEFAULT), typeof(GoogleDataSamplingLevel));
            CreatePropertySafe(Consts.PROP_MAXROWS, Consts.PROP_MAXROWS_DESC, Consts.PROP_MAXROWS_DEFAULT);
            CreatePropertySafe(Consts.PROP_MAX_RESULTS, Consts.PROP_MAX_RESULTS_DESC, Consts.PROP_MAX_RESULTS_DEFAULT);
            base.CreateDefaultProperties();
        }

        /// <summary>
        /// The length and type each output column read from a report's rows is held to at least,
        /// by column name: none, each column takes the type of its values as in
        /// ReinitializeMetaData.
        /// </summary>
        public static Dictionary<string, IColumnInfo> GetDataTypeListPreset()
        {
            return new Dictionary<string, IColumnInfo>();
        }

        protected void CreateRuntimeConnections()
        {
            CreateRuntimeConnections(true, Consts.PROP_RUNTIMECONNECTION, Consts.PROP_RUNTIMECONNECTION_DESC);
        }

        public override void AcquireConnections(object transaction)
        {
            AcquireConnectionsInternal<GoogleDataConnection>(transaction);
        }

        /// <summary>
        /// The report request the properties describe; text values may hold variable placeholders.
        /// </summary>
        GoogleDataRequest LoadRequest()
        {
            // Only the URL, body, profile, dates and filters are read with the third argument set
            // to true. The request carries the sampling level as text.
            return new GoogleDataRequest
            {
                QueryMode = GetProperty(Consts.PROP_QUERY_MODE, Consts.PROP_QUERY_MODE_DEFAULT),
                Template = GetProperty(Consts.PROP_QUERY_TEMPLATE, Consts.PROP_QUERY_TEMPLATE_DEFAULT),
                QueryUrl = GetProperty(Consts.PROP_QUERY_URL, Consts.PROP_QUERY_URL_DEFAULT, true),
                QueryBody = GetProperty(Consts.PROP_QUERY_BODY, Consts.PROP_QUERY_BODY_DEFAULT, true),
                ProfileId = GetProperty(Consts.PROP_PROFILE_ID, Consts.PROP_PROFILE_ID_DEFAULT, true),
                DateRangeType = GetProperty(Consts.PROP_DATE_RANGE_TYPE, Consts.PROP_DATE_RANGE_TYPE_DEFAULT),
                StartDate = GetProperty(Consts.PROP_START_DATE, Consts.PROP_START_DATE_DEFAULT, true),
                EndDate = GetProperty(Consts.PROP_END_DATE, Consts.PROP_END_DATE_DEFAULT, true),
                Dimensions = GetProperty(Consts.PROP_DIMENSIONS, Consts.PROP_DIMENSIONS_DEFAULT),
                Metrics = GetProperty(Consts.PROP_METRICS, Consts.PROP_METRICS_DEFAULT),
                Sort = GetProperty(Consts.PROP_SORT_BY, Consts.PROP_SORT_BY_DEFAULT),
                Filters = GetProperty(Consts.PROP_FILTERS, Consts.PROP_FILTERS_DEFAULT, true),
                Segment = GetProperty(Consts.PROP_SEGMENT, Consts.PROP_SEGMENT_DEFAULT),
                SamplingLevel = GetProperty(Consts.PROP_SAMPLING_LEVEL, Consts.PROP_SAMPLING_LEVEL_DEFAULT).ToString(),
                MaxRows = GetProperty(Consts.PROP_MAXROWS, Consts.PROP_MAXROWS_DEFAULT),
                MaxResults = GetProperty(Consts.PROP_MAX_RESULTS, Consts.PROP_MAX_RESULTS_DEFAULT),
                Logger = this
            };
        }

        /// <summary>
        /// The output columns are those of the report's first page: whole numbers as DT_I8, other
        /// numbers as DT_R8, the rest as text.
        /// </summary>
        public override void ReinitializeMetaData()
        {
            // With no valid connection, the output is left as the base leaves it, with no columns.
            // Validate then keeps asking for new metadata.
            base.ReinitializeMetaData();
            if (!IsValidConnectionAssigned())
                return;

            // The first page of the report is fetched only to learn its columns. The finally block
            // releases the connection even if the request throws.
            AcquireConnections(null);
            try
            {
                DataTable page = GoogleAnalyticsRestHelper.GetDataResponse(Connection, LoadRequest()).GetDataTable();
                // A long column becomes DT_I8 and a double column becomes DT_R8. Anything else
                // becomes DT_WSTR of DEFAULT_COL_LENGTH, whatever its real length.
                PopulateOutputColumns(page.Columns.Cast<DataColumn>().Select(c =>
                    c.DataType == typeof(long) ? new ColumnInfoBase(c.ColumnName, DataType.DT_I8)
                    : c.DataType == typeof(double) ? new ColumnInfoBase(c.ColumnName, DataType.DT_R8)
                    : new ColumnInfoBase(c.ColumnName, DataType.DT_WSTR, Consts.DEFAULT_COL_LENGTH)).ToList<IColumnInfo>());
            }
            finally
            {
                ReleaseConnections();
            }

            // This runs after the output columns are set, so it sees the new set.
            AddOrUpdateErrorOutputColumnsIfNeeded();
        }

        public override DTSValidationStatus Validate()
        {
            // With no output columns, returning VS_NEEDSNEWMETADATA makes the designer call
            // ReinitializeMetaData.
            if (GetOutput().OutputColumnCollection.Count == 0)
                return DTSValidationStatus.VS_NEEDSNEWMETADATA;

            return base.Validate();
        }

        public override void PreExecute()
        {
            base.PreExecute();
            _request = LoadRequest();
            // This fills _outColInfos, which PrimeOutput maps the report's rows onto.
            LoadOutputCols();
        }

        public override void PrimeOutput(int outputs, int[] outputIDs, PipelineBuffer[] buffers)
        {
            // This must run before Buffer and BufferErr are used below.
            PreCacheForPrimeOutput(outputs, outputIDs, buffers, ComponentMetaData);

            // Rows arrive as they are enumerated: page by page and profile by profile.
            foreach (DataRow row in GoogleAnalyticsRestHelper.GetDataReader(Connection, _request))
            {
                Buffer.AddRow();
                foreach (ColumnInfoBase col in _outColInfos)
                {
                    // A column missing from a row's table, or holding a null, is left unset. A
                    // page that lacks a column still loads.
                    if (row.Table.Columns.Contains(col.Name) && !row.IsNull(col.Name))
                        SsisHelper.SetBufferValue(Buffer, col.BufferColumnIndex, row[col.Name], col.DataType);
                }
                _rowIdx++;
            }

            // The rowset is ended even when no rows came, and the error output too when there is
            // one.
            Buffer.SetEndOfRowset();
            if (BufferErr != null)
                BufferErr.SetEndOfRowset();
        }
    }
}
