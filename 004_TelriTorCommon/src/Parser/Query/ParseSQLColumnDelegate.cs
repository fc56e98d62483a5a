/*
 * Callback that gets the token reader and the current token when a column is parsed.
 */
namespace TelriTor.Common.Parser.Query
{
    public delegate void ParseSQLColumnDelegate(ITokenReader reader, QueryToken token);
}
