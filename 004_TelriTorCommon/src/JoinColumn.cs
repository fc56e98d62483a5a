/*
 * Describes a join on one column name, or on a left and right pair of names, in which case the
 * base gets null.
 */
namespace TelriTor.Common
{
    public class JoinColumn : ColumnsSpecs
    {
        public JoinColumn(string colname) : base(colname) {
            LeftColumn = colname;
            RightColumn = colname;
        }
        public JoinColumn(string leftcolname, string rightcolname) : base(null)
        {
            LeftColumn = leftcolname;
            RightColumn = rightcolname;
        }
        public string LeftColumn;
        public string RightColumn;
    }
}
