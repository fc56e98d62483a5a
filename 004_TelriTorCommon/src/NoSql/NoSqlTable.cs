/*
 * Stores a table name, given to the constructor or set later through Name, as an INoSQLTable
 * implementation.
 */
#region


#endregion
namespace TelriTor.Common.NoSql
{
    public class NoSQLTable : INoSQLTable
    {
        private string _Name;

        /// <summary>
        /// Leaves Name null until it is assigned.
        /// </summary>
        public NoSQLTable()
        {
        }

        public NoSQLTable(string name)
        {
            Name = name;
        }

        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }
    }
}
