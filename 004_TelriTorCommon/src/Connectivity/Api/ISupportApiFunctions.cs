using TelriTor.Common.Data;
using TelriTor.Common.NoSql;

namespace TelriTor.Common.Connectivity.Api
{
    /// <summary>
    /// Value templates can contain column, value, function and parameter placeholders.
    /// </summary>
    public interface ISupportApiFunctions
    {
        bool HasColumnInValueTemplate { get; } //If ValueTemplate has column placeholder i.e. {DocID}
        bool HasValueInValueTemplate { get; }  //If ValueTemplate has value placeholder i.e. {VALUE}
        bool HasFunctionInValueTemplate { get; } //If ValueTemplate has function placeholder i.e. {DECODE_BASE64}

        bool HasParameterInValueTemplate { get; } //If ValueTemplate has parameter placeholder i.e. {@param1}

        /// <summary>
        /// Holds a copy of ValueTemplate so it need not be worked out again.
        /// </summary>
        string CachedValueTemplate { get; set; }


        string DefaultValue { get; set; }
        string ValueTemplate { get; set; }
        /// <summary>
        /// Sets the position of this item when functions are applied in sequence.
        /// </summary>
        int InvokeOrder { get; set; }
        string GetValueWithFunctionApplied(string v, SqlDataRequest request);
        string GetValueWithFunctionApplied(string v);
        object GetValueWithFunctionAppliedAsObject(object v, INoSQLEntity entity, Record record);

        string Functions { get; set; }
        /// <summary>
        /// exactMatch decides between an exact name match and a looser one.
        /// </summary>
        bool HasBulkFunction(bool exactMatch);
    }
}
