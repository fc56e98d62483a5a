/*
 * Parses a query string into an OdbcSelectQuery: ParseSelect resolves the grammar file path from
 * the parser type or an explicit file, then hands parsing to the base class.
 */
namespace TelriTor.Common.Parser.Query
{
    public class OdbcSelectQuery : SelectQuery
    {
        public OdbcSelectQuery() : base(ParserType.OdbcSQL)
        {
        }

        public static ISelectQuery ParseSelect(string query, ParserType parserType, string grammerfile = null)
        {
            string grammerFullPath = GetGrammerFileForParser(parserType, grammerfile);
            ISelectQuery selectQuery = new OdbcSelectQuery();
            return ParseSelectQuery(query, grammerFullPath, selectQuery);
        }
    }
}
