using System.Drawing;

namespace App
{
    /// <summary>
    /// Images the designer files read. The art is not in the sources: each is a blank 16x16
    /// placeholder.
    /// </summary>
    internal static class EmbeddedResources
    {
        static Bitmap Blank()
        {
            return new Bitmap(16, 16);
        }

        internal static Bitmap AddIcon => Blank();
        internal static Bitmap EditIcon => Blank();
        internal static Bitmap delete => Blank();
        internal static Bitmap filter => Blank();
        internal static Bitmap filter_clear => Blank();
    }
}
