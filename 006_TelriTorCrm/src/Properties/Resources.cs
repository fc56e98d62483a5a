using System.Drawing;

namespace TelriTor.Crm.Properties
{
    /// <summary>
    /// Images of the CRM editors. The art is not in the sources: each is a blank 16x16
    /// placeholder.
    /// </summary>
    internal static class Resources
    {
        static readonly Bitmap _browseListIcon = new Bitmap(16, 16);

        internal static Bitmap BrowseListIcon => _browseListIcon;
    }
}
