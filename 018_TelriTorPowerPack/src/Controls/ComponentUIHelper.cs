using TelriTor.Common.UI;

namespace TelriTor.PowerPack.Controls
{
    public static class ComponentUIHelper
    {
        /// <summary>
        /// Asks before a component's columns are read again from its source, when it has columns
        /// and the refresh is not forced; true to go on (No keeps the columns).
        /// </summary>
        public static bool ConfirmMetadataRefresh(ComponentInfo info)
        {
            if (info.ForceLoad || info.ExternalColumns == null || info.ExternalColumns.Count == 0)
                return true;
            return UIHelper.ShowYesNo("The settings have changed. Read the columns again from the source?", "Refresh columns", false);
        }
    }
}
