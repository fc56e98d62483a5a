/*
 * Abstract base for parsed queries holding the table name and alias, both null until a derived
 * class sets them, plus wildcard and bracket texts shared with subclasses.
 */
using TelriTor.Common.Parser.Query.Engine;

namespace TelriTor.Common.Parser.Query
{
    public abstract class Query
    {
        protected const string Wildcard = "*";
        protected const string BraceOpen = "(";
        protected const string BraceClose = ")";

        private string _table;
        private string _tableAlias;

        protected Query() { }

        public string Table
        {
            get { return _table; }
            protected set { _table = value; }
        }
        public string TableAlias
        {
            get { return _tableAlias; }
            protected set { _tableAlias = value; }
        }
    }
}
