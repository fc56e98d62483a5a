// Stand-in for the obfuscated string table A.a that no file holds: the project hides some of
// its own strings behind it. Nothing is decoded here: ud gives the same opaque private-use token
// as A.af (004), which holds no hidden text and matches no real input. Partial, so that each part
// adds the lookups it calls.
namespace A
{
    internal static partial class a
    {
        internal static string ud(int id)
        {
            return af.aew(id);
        }
    }
}
