/*
 * Design-time support for a Google data source component. GoogleDataSourceUIBase builds a general
 * page and a column page; the column page uses the general page's dirty flag and column providers.
 * The general page gets GetOutputShema as its preview function. That function fetches a response
 * for the chosen connection and request, then records the raw text both on the settings object and
 * on the returned DataTable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.GoogleData.Common;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;

namespace TelriTor.PowerPack.GoogleData
{
    public class GoogleDataFetchSettings
    {
        /// <summary>
        /// Filled by GetOutputShema with the fetched response's raw text.
        /// </summary>
        public string RawData;
        private string _connectionName;
        private GoogleDataRequest _requestInfo;

        public GoogleDataFetchSettings()
        {
        }

        public string ConnectionName
        {
            get { return _connectionName; }
            set { _connectionName = value; }
        }

        public GoogleDataRequest RequestInfo
        {
            get { return _requestInfo; }
            set { _requestInfo = value; }
        }
    }

    public class GoogleDataPropertyPageArg
    {
        public string RawData;
        public Func<GoogleDataFetchSettings, DataTable> GetPreviewDataFunc;

        /// <summary>
        /// True unless set otherwise; GetPages sets it to false.
        /// </summary>
        public bool ReinitializeMetadataOnSave = true;

        public GoogleDataPropertyPageArg(Func<GoogleDataFetchSettings, DataTable> getPreviewDataFunc)
        {
            GetPreviewDataFunc = getPreviewDataFunc;
        }
    }

    public class GoogleDataSourceUIBase : ComponentUIBase
    {
        public GoogleDataSourceUIBase()
        {
        }

        /// <summary>
        /// Each call builds new pages. The column page reads and sets the dirty flag, and fills its
        /// external and output columns, through the general page's methods.
        /// </summary>
        protected List<IDTSPage> GetPages()
        {
            var genPage = new GoogleDataSourcePage(this,
                new GoogleDataPropertyPageArg(GetOutputShema) { ReinitializeMetadataOnSave = false });

            var colEditPage = new ColumnsEditPage(
                this, new ColumnsEditPageArgs(genPage.GetDirtyFlag, genPage.SetDirtyFlag)
                {
                    PopulateExternalColumns = genPage.ProvideExternalColumns,
                    PopulateOutputColumns = genPage.ProvideOutputColumns
                },
                "Fields");

            return new List<IDTSPage>() { genPage, colEditPage };
        }

        public GoogleDataConnection GetConnection(string connName)
        {
            // The `as` cast yields null for a connection of another type, which GetOutputShema
            // turns into an exception.
            return GetConnectionManager(connName).AcquireConnection(null) as GoogleDataConnection;
        }

        private DataTable GetOutputShema(GoogleDataFetchSettings fetchSettings)
        {
            var conn = GetConnection(fetchSettings.ConnectionName);

            // The single-string ArgumentNullException constructor takes a parameter name, so this
            // text ends up in ParamName.
            if (conn == null) throw new ArgumentNullException("Please select Valid GoogleData connection");

            var response = TelriTor.GoogleData.GoogleAnalytics.GoogleAnalyticsRestHelper.GetDataResponse(conn, fetchSettings.RequestInfo);

            fetchSettings.RawData = response.RawData;

            var dataTable = response.GetDataTable();
            DataHelper.SetExtendedPropForDataColumn(dataTable, "ResponseRawData", fetchSettings.RawData); //Store at table level so we can retrieve later
            return dataTable;
        }
    }
}
