using System.Drawing;

namespace TelriTor.Common.UI
{
    /// <summary>
    /// Icons the editors put in image lists. The art is not in the sources: each is a blank 16x16
    /// placeholder, one instance per icon so an image list holds it once.
    /// </summary>
    internal static class Icons
    {
        static readonly Bitmap _connection = new Bitmap(16, 16);

        internal static Bitmap connection => _connection;
    }
}
