namespace TelriTor.Common
{
    /// <summary>
    /// Base of the column items a query holds (select, order by, join): the column's name.
    /// </summary>
    public abstract class ColumnsSpecs
    {
        protected ColumnsSpecs(string colname)
        {
            ColumnName = colname;
        }

        public string ColumnName;
    }
}
