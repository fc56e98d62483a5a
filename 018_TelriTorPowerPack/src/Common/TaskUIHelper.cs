using System.Windows.Forms;
using TelriTor.Common.UI.Controls;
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
        /// <summary>
        /// Offers neither the typed value (hideDirect) nor the variable (hideVariable) mode on the
        /// path selections when asked.
        /// </summary>
        public static void HidePathAccessTextboxes(bool hideDirect, bool hideVariable, params PathSelection[] paths)
        {
            foreach (PathSelection p in paths)
            {
                p.SupportDirect = !hideDirect;
                p.SupportVariable = !hideVariable;
            }
        }

        /// <summary>
        /// Clears the typed paths (a new action or format starts from empty paths).
        /// </summary>
        public static void DeepResetParams(params PathSelection[] paths)
        {
            foreach (PathSelection p in paths)
                p.PathTextBoxControl.Text = "";
        }

        /// <summary>
        /// The compression page's paths for an action: whether each takes a connection, and the
        /// dialog its browse button opens. The other flags (labels, options, the extract case and
        /// the target tab) the page sets itself.
        /// </summary>
        public static void SetPathDefsForAction(PathSelection source, bool sourceVisible, PathSelection target, bool targetVisible,
            bool supportConnTarget, bool supportConnSource, object sourceTerms, string label, bool isMask, bool isExtract,
            object sourceBrowseArg, object targetBrowseArg, bool f1, bool f2, bool f3, bool f4, TabControl targetTabs, bool f5,
            BrowseDialogType sourceDialog, BrowseDialogType targetDialog)
        {
            source.Visible = sourceVisible;
            target.Visible = targetVisible;
            source.SupportMainConnection = supportConnSource;
            target.SupportMainConnection = supportConnTarget;
            source.PathTextBoxControl.SetBrowseDialog(sourceDialog);
            target.PathTextBoxControl.SetBrowseDialog(targetDialog);
        }
    }
}
