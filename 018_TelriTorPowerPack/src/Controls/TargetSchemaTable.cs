using System.Data;

namespace TelriTor.PowerPack.Controls
{
    /// <summary>
    /// The table behind a component's Columns page: one row per source column (the column
    /// itself in SourceColumn), whether it is picked, and the output column's settings.
    /// </summary>
    public static class TargetSchemaTable
    {
        public static DataTable GetTargetSchemaTableFromUI()
        {
            var dt = new DataTable("TargetSchema");
            dt.Columns.Add("Selected", typeof(bool));
            dt.Columns.Add("SourceColumn", typeof(object));
            dt.Columns.Add("ExternalName", typeof(string));
            dt.Columns.Add("Name", typeof(string));
            dt.Columns.Add("DataType", typeof(object));
            dt.Columns.Add("Length", typeof(int));
            dt.Columns.Add("Precision", typeof(int));
            dt.Columns.Add("Scale", typeof(int));
            dt.Columns.Add("CodePage", typeof(int));
            dt.Columns.Add("Description", typeof(string));
            dt.Columns.Add("Locked", typeof(bool));
            return dt;
        }
    }
}
