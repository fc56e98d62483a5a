using System.Windows.Forms;
using TelriTor.PowerPack.Controls;

namespace TelriTor.PowerPack.Common
{
    /// <summary>
    /// Written from its callers (the file, compression, storage and FTP task pages): lays out the
    /// source and target path selections and the result variable picker of an action. Partial:
    /// each group of pages adds the members it calls.
    /// </summary>
    public static partial class TaskUIHelper
    {
    }
}
