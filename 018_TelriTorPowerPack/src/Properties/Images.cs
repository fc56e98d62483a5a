using System.Drawing;

namespace TelriTor.PowerPack
{
    /// <summary>
    /// Images of the PowerPack controls (the Redshift transfer page's refresh button). The art is
    /// not in the sources: each is a blank 16x16 placeholder, as in Properties/Resources.cs.
    /// </summary>
    internal static class Images
    {
        internal static Bitmap Refresh16 => new Bitmap(16, 16);
    }
}
