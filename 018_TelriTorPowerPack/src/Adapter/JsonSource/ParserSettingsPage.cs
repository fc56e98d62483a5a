using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;

namespace TelriTor.PowerPack.Adapter.JsonSource
{
    /// <summary>
    /// Written for JsonSourceUIBase (its own page is in no part): the parser's settings. A parser
    /// transform reads each document from its first selected input column, picked here among the
    /// upstream string columns; its format's options (for CSV: delimiter, quote, header row, rows to
    /// skip, ...) and the sample document it takes its columns from are its custom properties, in a
    /// property grid through ComponentObjectSetting. OK writes them back and rebuilds the metadata.
    /// </summary>
    public class ParserSettingsPage : BaseComponentPage, IDTSPersistSupport
    {
        readonly ComboBox cboInputColumn = new ComboBox { Name = "cboInputColumn", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(90, 4), Width = 300 };
        readonly Panel inputRow = new Panel { Dock = DockStyle.Top, Height = 32 };
        readonly PropertyGrid propertyGrid = new PropertyGrid { Name = "propertyGrid", Dock = DockStyle.Fill };
        ComponentObjectSetting settings;

        public ParserSettingsPage(UIBase ui, string title) : base(ui, title)
        {
            inputRow.Controls.Add(new Label { Text = "Input column:", Location = new Point(3, 8), AutoSize = true });
            inputRow.Controls.Add(cboInputColumn);
            Controls.Add(propertyGrid);
            Controls.Add(inputRow);
        }

        bool HasInput => Metadata.InputCollection.Count > 0;

        int SelectedLineageId => Convert.ToInt32((cboInputColumn.SelectedItem as ListItem)?.Value ?? 0);

        public bool LoadUI()
        {
            inputRow.Visible = HasInput;
            if (HasInput)
                LoadInputColumnCombo(Metadata, cboInputColumn);
            settings = new ComponentObjectSetting(Metadata);
            propertyGrid.SelectedObject = settings;
            return true;
        }

        /// <summary>
        /// The parser's Validate needs a string input column to read the documents from.
        /// </summary>
        public bool ValidateUI()
        {
            bool valid = true;
            if (HasInput && SelectedLineageId == 0)
                UIInst.SetErrorAndFlag("Select the input column that holds the documents.", out valid);
            return valid;
        }

        public bool SaveUI()
        {
            settings.Save();
            if (HasInput)
                SelectDocumentColumn(SelectedLineageId);
            DesigntimeComponent.ReinitializeMetaData();
            return true;
        }

        /// <summary>
        /// Makes the column the first selected one; the columns selected before stay selected, after
        /// it (the parser copies them when it outputs the upstream columns).
        /// </summary>
        void SelectDocumentColumn(int lineageId)
        {
            IDTSInput100 input = GetInput();
            var selected = input.InputColumnCollection.Cast<IDTSInputColumn100>().Select(c => c.LineageID).ToList();
            if (selected.FirstOrDefault() == lineageId)
                return;
            IDTSVirtualInput100 vInput = input.GetVirtualInput();
            foreach (int id in selected)
                DesigntimeComponent.SetUsageType(input.ID, vInput, id, DTSUsageType.UT_IGNORED);
            foreach (int id in new[] { lineageId }.Concat(selected.Where(id => id != lineageId)))
                DesigntimeComponent.SetUsageType(input.ID, vInput, id, DTSUsageType.UT_READONLY);
        }
    }
}
