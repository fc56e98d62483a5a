/*
 * A sort column name with a flag that selects descending order; false means ascending.
 */
namespace TelriTor.Common
{
    public class OrderByColumn : ColumnsSpecs
    {
        public OrderByColumn(string colname) : base(colname) { }

        public bool Descending;
    
    }
}
