// Stand-in for the obfuscated resource string table TaskEditing.ResourceStrings that no file
// holds: the project hides some of its own strings behind it. Nothing is decoded here; every
// lookup returns no hidden text.
namespace TaskEditing
{
    internal static class ResourceStrings
    {
        internal static string GetString(int id)
        {
            return string.Empty;
        }

        internal static string gs(int id)
        {
            return string.Empty;
        }
    }
}
