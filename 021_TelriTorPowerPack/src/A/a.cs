// Stand-in for the obfuscated string table A.a that no file holds: the project hides some of
// its own strings behind it. Nothing is decoded here: dc gives the same opaque private-use token
// as A.af (004), which holds no hidden text and matches no real input. Partial, so that each part
// adds the lookups it calls.
namespace A
{
    internal static partial class a
    {
        internal static string dc(int id)
        {
            return af.aew(id);
        }

        // The editors' (018) lookups: the same opaque token.
        internal static string go(int id)
        {
            return af.aew(id);
        }
    }
}
