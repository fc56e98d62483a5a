using System.Collections.Generic;
using TelriTor.Common.Data;
using TelriTor.Common.NoSql;

namespace TelriTor.Common.Connectivity.Api
{
    /// <summary>
    /// Expansion builds runtime objects from rows returned by DataEndPoint.
    /// </summary>
    public interface ISupportApiExpand : ISupportApiOrder
    {
        /// <summary>
        /// ExpandedList is not saved; it is rebuilt on load from the expanded templates.
        /// </summary>
        List<IApiObject> ExpandedList { get; set; } //This is not saved. When loaded settings will be this list will be filled depending on expanded templates.
        bool Expand { get; set; }
        bool ExpandContinueOnError { get; set; }
        bool IsRuntimeInst { get; set; }

        string DataEndPoint { get; set; }
        string DataEndPointParameters { get; set; }
        /// <summary>
        /// The where syntax depends on the data endpoint, such as SQL, JsonPath or an entity path.
        /// </summary>
        string DataEndPointWhere { get; set; } //SQL , JsonPath -json or NoSQLEntityPath  whatever supported by Expand DataEndpoint
        bool DataEndPointWhereThrowOnError { get; set; }
        
        List<IApiObject> GetExpandedList(IApiObject parent, List<IApiParameter> paraOverrides);
        /// <summary>
        /// The row becomes ExpandedSettingRow of the new instance.
        /// </summary>
        IApiObject CreateExpandedInstance(INoSQLEntity row, Dictionary<string, object> settings);
        Dictionary<string, object> GetExpandSettings(SqlDataRequest dataRequest);
        INoSQLEntity ExpandedSettingRow { get; set; }
    }

    
}
