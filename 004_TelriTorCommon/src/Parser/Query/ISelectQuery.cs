/*
 * Describes a parsed SELECT query: Parse reads it from a token reader, and the other members give
 * its table, alias, columns, filter conditions, options, ordering, where text and row limit.
 */
using System.Collections.Generic;

namespace TelriTor.Common.Parser.Query
{
    public interface ISelectQuery
    {
        void Parse(ITokenReader reader);
        List<FilterCondition> FilterConditions { get; set; }
        Dictionary<string, QueryOption> QueryOptions { get; set; }
        List<string> Columns { get; }
        List<string> ColumnsUsed { get; }
        List<SelectColumn> SelectColumns { get; }
        List<OrderByColumn> OrderByColumns { get; }
        string Where { get; }
        int? TopRows { get; }
        string Table { get; }
        string TableAlias { get; }
    }
}
