using System.Collections.Generic;
using TelriTor.GoogleData.Common;
using TelriTor.GoogleData.GoogleAnalytics;

namespace TelriTor.PowerPack.GoogleData
{
    /// <summary>
    /// What the page's filter box hands its filter dialog (GoogleAnalyticsFilterForm): the box's
    /// filter, the connection whose columns the dialog lists and the placeholders its values may
    /// hold.
    /// </summary>
    public class GoogleDataFilterEditorInput
    {
        private readonly string _filterText;

        public GoogleDataConnection Connection;
        public Dictionary<string, string> Placeholders;

        public GoogleDataFilterEditorInput(string filterText)
        {
            _filterText = filterText;
        }

        /// <summary>
        /// The box's filter (the dialog's JSON, or filter text as the source reads it) as the
        /// dialog's JSON; empty for no filter.
        /// </summary>
        public string GetFilterJson()
        {
            if (string.IsNullOrWhiteSpace(_filterText))
                return "";
            return GaFilter.CreateFilterInfo(_filterText.Trim(), Connection.PropertyType).ToJson();
        }
    }
}
