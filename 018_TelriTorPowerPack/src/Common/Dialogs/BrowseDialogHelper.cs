// Written from its caller (RedshiftDataSourceOptions): gives a path box its browse dialog.
using System;
using TelriTor.Common.UI.Controls;

namespace TelriTor.PowerPack.Common.Dialogs
{
    public static class BrowseDialogHelper
    {
        /// <summary>
        /// The box's browse button opens the dialog of the type (a file, a folder or a storage
        /// path, see PowerPackBrowseDialogFactory) with the input getInput gives (none: the box's
        /// text); OK puts the picked path in the box.
        /// </summary>
        public static void AttachBrowseDialog(PathTextBox box, BrowseDialogType type, Func<BrowseFormInputArg> getInput)
        {
            box.InitBrowseButton(type, getInput);
        }
    }
}
