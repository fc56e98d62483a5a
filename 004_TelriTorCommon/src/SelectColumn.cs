/*
 * Describes one select-list item as its token Parts, with an optional alias and database, schema
 * and table qualifiers; the helper methods classify the item by token pattern. A subquery starts
 * with "(" then "select", a function has "(" as its second token, and a qualified name has "." as
 * its second token.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelriTor.Common.Parser.Query.Engine;

namespace TelriTor.Common
{
    public class SelectColumn : ColumnsSpecs
    {
        public SelectColumn(string colname) : base(colname) { }

        //Column can be multiple parts if so use this
        public List<String> Parts;

        public List<Symbol> Symbols;


        /// <summary>
        /// Schema component if exist
        /// </summary>
        public string Schema;
        /// <summary>
        /// Name of table where column exist
        /// </summary>
        public string Table;

        public string Database;

        public String ColumnAlias;
        public bool HasAlias { get { return !String.IsNullOrEmpty(this.ColumnAlias); } }

        /// <summary>
        /// Parts must not be null. For a subquery only the parenthesis characters at both ends are
        /// trimmed, so with a space separator "( select a from t )" becomes " select a from t "
        /// with the inner spaces kept.
        /// </summary>
        public String JoinParts(String sep = " ")
        {
            string outputResult = String.Join(sep, Parts.ToArray());
            if (IsSubQuery())
                return outputResult.Trim(new[] { '(', ')' });
            return outputResult;
        }

        /// <summary>
        /// Requires a non-empty Schema as well as a dot as the second token among three or more
        /// parts.
        /// </summary>
        public bool IsQualifiedName()
        {
            if (!String.IsNullOrEmpty(this.Schema) && Parts != null && Parts.Count >= 3 && Parts[1] == ".")
                return true;
            else return false;
        }

        /// <summary>
        /// Returns the token two before the last: "t . col" gives t, and "s . t . col" also gives
        /// t; without a dot as the second token the result is null.
        /// </summary>
        public String GetQualifiedTable()
        {
            if (Parts.Count >= 3 && Parts[1] == ".")
                return Parts[Parts.Count - 3];
            return null;
        }
        /// <summary>
        /// Returns the last token; Parts must hold at least one item.
        /// </summary>
        public String GetQualifiedColumn()
        {
            return Parts[Parts.Count - 1];
        }

        public bool IsSubQuery()
        {
            if (Parts != null && Parts.Count >= 4 && Parts[0] == "(" && Parts[1].ToLowerInvariant() == "select")
                return true;
            return false;
        }

        public bool IsFunction()
        {
            if (Parts != null && Parts.Count >= 4 && Parts[1] == "(")
                return true;
            return false;
        }

    }
}
