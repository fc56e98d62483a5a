/*
 * Reads query tokens one at a time, with look-ahead, an exact-symbol check and undo.
 */
namespace TelriTor.Common.Parser.Query
{
    public interface ITokenReader
    {
        void Undo();
        QueryToken Read();
        QueryToken PickNext();
        QueryToken PickNextExact(string exactSymbol);
        QueryToken Read(bool throwIfNotFound);
    }
}
