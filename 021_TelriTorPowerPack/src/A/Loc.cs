// Stand-in for the message table TelriTor.PowerPack.Loc and its translator MiscNative, which no
// file holds: the API connection manager hides its messages behind them. Nothing is decoded here:
// ZappyTranslate gives the same opaque private-use token as A.af (004) for the key's number.
namespace TelriTor.PowerPack
{
    internal static class Loc
    {
        internal const int A26 = 26;
    }

    internal static class MiscNative
    {
        internal static string ZappyTranslate(int id)
        {
            return global::A.af.aew(id);
        }
    }
}
