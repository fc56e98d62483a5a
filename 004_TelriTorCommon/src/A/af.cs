// Stand-in for the obfuscated string table A.af that no file holds: the project hides some of
// its own strings behind it. Nothing is decoded here; every lookup returns no hidden text.
namespace A
{
    internal static class af
    {
        internal static string aew(int id)
        {
            return string.Empty;
        }
    }
}
