/*
 * Three modes, numbered in order: None 0, KeepFirst 1, KeepLast 2.
 */
namespace TelriTor.Common.Data
{
    public enum DuplicateRemovalMode
    {
        None,
        KeepFirst,
        KeepLast
    }
}
