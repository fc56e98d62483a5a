using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using TelriTor.Common.Data;

namespace TelriTor.Common.UI.Controls.DtsGrid
{
    /// <summary>
    /// The column-picker use of the grid (a component's Columns page): one row per source column
    /// with a Selected box and the output column's name, type, length, precision, scale, code
    /// page, description and lock; GetData gives the selected rows as output columns.
    /// </summary>
    public partial class DtsCustomGrid
    {
        const string ColSelected = "Selected";
        const string ColSource = "SourceColumn";
        const string ColExternal = "ExternalName";

        /// <summary>
        /// The source columns not picked: unchecked rows once loaded, else those no output column
        /// is made from.
        /// </summary>
        public List<IColumnInfo> GetUnusedExtCols(List<IColumnInfo> outputColumns, List<IColumnInfo> externalColumns)
        {
            if (_grid.DataSource is DataTable dt && dt.Columns.Contains(ColSource))
                return dt.Rows.Cast<DataRow>().Where(r => !(r[ColSelected] is bool b && b)).Select(r => (IColumnInfo)r[ColSource]).ToList();
            if (externalColumns == null)
                return new List<IColumnInfo>();
            var used = new HashSet<string>((outputColumns ?? new List<IColumnInfo>()).Select(c => c.GetExternalOrDefaultColumnName()));
            return externalColumns.Where(c => !used.Contains(c.Name)).ToList();
        }

        /// <summary>
        /// Shows the source columns (the external ones, else the output ones). A source column
        /// that an output column is made from is checked and shows that output column's values;
        /// the others are unchecked (all are checked when there is no output column yet).
        /// getSchemaTable gives the table the rows go in, getDataTypes the type list (ListItem:
        /// name, type value) and toColumns the output columns as the component's column type.
        /// </summary>
        public void LoadDataForSourceColumns<T>(List<IColumnInfo> outputColumns, List<IColumnInfo> externalColumns,
            Func<DataTable> getSchemaTable, Func<List<ListItem>> getDataTypes, Type dataTypeEnum, Func<IEnumerable<IColumnInfo>, List<T>> toColumns)
            where T : IColumnInfo
        {
            DataTable dt = getSchemaTable();
            var outputs = toColumns(outputColumns ?? new List<IColumnInfo>());
            var sources = externalColumns != null && externalColumns.Count > 0 ? externalColumns : outputs.Cast<IColumnInfo>().ToList();
            foreach (IColumnInfo src in sources)
            {
                IColumnInfo outCol = outputs.Cast<IColumnInfo>().FirstOrDefault(o => o.GetExternalOrDefaultColumnName() == src.Name) ?? src;
                DataRow row = dt.NewRow();
                row[ColSelected] = outputs.Cast<IColumnInfo>().Contains(outCol) || outputs.Count == 0;
                row[ColSource] = src;
                row[ColExternal] = src.Name;
                row["Name"] = outCol.Name;
                row["DataType"] = Enum.ToObject(dataTypeEnum, (int)outCol.DataTypeBase);
                row["Length"] = outCol.Length;
                row["Precision"] = outCol.Precision;
                row["Scale"] = outCol.Scale;
                row["CodePage"] = outCol.CodePage;
                row["Description"] = outCol.Description ?? "";
                row["Locked"] = outCol.IsManuallyAdded;
                dt.Rows.Add(row);
            }

            _columns.Clear();
            AddCheckBoxColumn(ColSelected, ColSelected, "", true, false, false, false, 30, true);
            AddTextColumn("Name", "Name", "Output Name", true, true, false, false, 150);
            AddTextColumn(ColExternal, ColExternal, "Source Column", true, false, true, false, 120);
            AddDropDownColumn("DataType", getDataTypes().Cast<object>().ToList(), "DataType", "Data Type", true, false, false, false, false, 120, dataTypeEnum, "Value", "Text");
            AddTextColumn("Length", "Length", "Length", true, false, false, false, 60);
            AddTextColumn("Precision", "Precision", "Precision", true, false, false, false, 60);
            AddTextColumn("Scale", "Scale", "Scale", true, false, false, false, 50);
            AddTextColumn("CodePage", "CodePage", "Code Page", true, false, false, false, 60);
            AddTextColumn("Description", "Description", "Description", true, false, false, false, 150);
            AddCheckBoxColumn("Locked", "Locked", "Lock", SupportColumnMetadataLock, false, false, false, 40, false);
            InitColumns();
            LoadData(dt);
        }

        public void CheckUncheckAll(bool check)
        {
            if (_grid.DataSource is DataTable dt && dt.Columns.Contains(ColSelected))
                foreach (DataRow r in dt.Rows)
                    r[ColSelected] = check;
        }

        /// <summary>
        /// Every row stays picked: the Selected box is hidden.
        /// </summary>
        public void DisableSelection()
        {
            CheckUncheckAll(true);
            if (_grid.Columns.Contains(ColSelected))
                _grid.Columns[ColSelected].Visible = false;
        }

        /// <summary>
        /// The picked rows as output columns (each a copy of its source column with the row's
        /// settings, made from that source column); null when nothing is loaded.
        /// </summary>
        public List<IColumnInfo> GetData()
        {
            var dt = DataSource as DataTable;
            if (dt == null || !dt.Columns.Contains(ColSource))
                return null;
            var list = new List<IColumnInfo>();
            foreach (DataRow r in dt.Rows)
            {
                if (!(r[ColSelected] is bool sel && sel))
                    continue;
                var src = (IColumnInfo)r[ColSource];
                var col = (IColumnInfo)((ICloneable)src).Clone();
                col.ExternalColumn = src;
                col.Name = Convert.ToString(r["Name"]);
                col.DataTypeBase = (TelriTor.Common.Ssis.SsisDataType)Convert.ToInt32(r["DataType"]);
                col.Length = Convert.ToInt32(r["Length"]);
                col.Precision = Convert.ToInt32(r["Precision"]);
                col.Scale = Convert.ToInt32(r["Scale"]);
                col.CodePage = Convert.ToInt32(r["CodePage"]);
                col.Description = Convert.ToString(r["Description"]);
                col.IsManuallyAdded = r["Locked"] is bool l && l;
                list.Add(col);
            }
            return list;
        }
    }
}
