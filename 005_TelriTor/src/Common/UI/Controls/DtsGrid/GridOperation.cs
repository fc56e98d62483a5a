/*
 * Lists the operations a grid can perform; search and replace is the only member.
 */
namespace TelriTor.Common.UI.Controls.DtsGrid
{
    public enum GridOperation
    {
        SearchReplace
    }
}
