/*
 * Holds the inputs for a SQL data preview. These are the connection manager name to look up, the
 * request handed to the connection, and raw text that SqlDataSourceUIBase.GetPreviewData attaches
 * to the result under the key "raw".
 */
using TelriTor.Common.Data;
using TelriTor.Common.Data.Queue;
using TelriTor.Common.UI.Dialogs;
using TelriTor.Crm;
using TelriTor.Json;

namespace TelriTor.PowerPack.Controls
{
    public class SqlDataFetchSettings
    {
        public string RawData;
        private string connectionName;
        public string ConnectionName
        {
            get
            {
                return this.connectionName;
            }
            set
            {
                this.connectionName=value;
            }
        }
        private SqlDataRequest requestInfo;
        public SqlDataRequest RequestInfo
        {
            get
            {
                return this.requestInfo;
            }
            set
            {
                this.requestInfo=value;
            }
        }
    }
}
