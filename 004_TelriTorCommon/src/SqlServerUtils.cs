/*
 * Splits a dot-qualified object name, possibly in brackets, into database, schema and object
 * parts, and lists a database's tables through INFORMATION_SCHEMA.TABLES as ready-quoted names.
 * The listing formats quote marks, separator and concatenation operator into a SQL template, so
 * the server itself returns names such as [dbo].[Orders]; an optional schema can be sorted first.
 * A closed connection is opened and then closed again only if this code opened it. The second
 * overload maps its option names onto the first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Collections.Concurrent;

using TelriTor.Common.Data;



namespace TelriTor.Common
{
    public static class SqlServerUtils
    {
        /// <summary>
        /// Takes at most three leading parts off the name and assigns them from the right: three
        /// parts give database, schema and object; two give schema and object; one gives the object
        /// only; empty input leaves all three empty. Example: "[my db].dbo.Orders" gives "my db",
        /// "dbo" and "Orders". Text after a third part is dropped, so "a.b.c.d" gives a, b and c.
        /// </summary>
        public static void ParseDbSchemaAndObject(string fullname, out string dbname, out string schema, out string objname)
        {
            dbname = "";
            schema = "";
            objname = "";

            string inputStr = fullname;

            var arrOut = new List<string>();

            if (!string.IsNullOrEmpty(inputStr))
                arrOut.Add(ExtractBoundaryChars(ref inputStr));
            if (!string.IsNullOrEmpty(inputStr))
                arrOut.Add(ExtractBoundaryChars(ref inputStr));
            if (!string.IsNullOrEmpty(inputStr))
                arrOut.Add(ExtractBoundaryChars(ref inputStr));

            switch (arrOut.Count)
            {
                case 3:
                    dbname = arrOut[0];
                    schema = arrOut[1];
                    objname = arrOut[2];
                    break;
                case 2:
                    schema = arrOut[0];
                    objname = arrOut[1];
                    break;
                case 1:
                    objname = arrOut[0];
                    break;
                default:
                    return;
            }


        }

        /// <summary>
        /// Returns the first part without brackets and removes it from fullname through ref. A
        /// bracketed part ends at "]." or, failing that, at a final "]" or the end of the text; an
        /// unbracketed part ends at the first dot. Dots inside brackets are kept: "[a.b].c" returns
        /// "a.b" and leaves "c".
        /// </summary>
        static string ExtractBoundaryChars(ref string fullname)
        {
            if (String.IsNullOrEmpty(fullname))
                return fullname;

            string outVal = "";
            if (fullname.StartsWith("["))
            {
                int lenOfName = fullname.IndexOf("].", StringComparison.Ordinal);
                if (lenOfName < 0)
                    lenOfName = fullname.EndsWith("]") ? fullname.Length - 1 : fullname.Length;
                outVal = fullname.Substring(1, lenOfName - 1);
                // The rest after the "]." is kept for the next call; when the bracket closes the
                // text, nothing is left.
                if (fullname.Length - 1 > lenOfName)
                    fullname = fullname.Substring(lenOfName + 2);
                else
                    fullname = "";
            }
            else if (fullname.Contains("."))
            {
                int lenOfName = fullname.IndexOf(".", StringComparison.Ordinal);
                outVal = fullname.Substring(0, lenOfName);
                if (fullname.Length - 1 > lenOfName)
                    fullname = fullname.Substring(lenOfName + 1);
                else
                    fullname = "";
            }
            else
            {
                outVal = fullname;
                fullname = "";
            }

            return outVal;
        }

        public static IEnumerable<string> GetDatabaseTables(IDbConnection conn, string columnNameToCheck1 = "", string columnNameToCheck2 = "", string quoteStart = "[", string quoteEnd = "]", string seperator = ".", string schemaToInclude = "", bool dontIncludeSchema = false, bool includeView = false, string concat = "+", string schemaToShowAtTop = "")
        {
            List<string> tableList = new List<string>();

            // Records whether this call opened the connection, so finally closes only a connection
            // it opened and leaves a caller's open connection open.
            bool justOpened = false;
            try
            {
                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                    justOpened = true;
                }
                IDbCommand cmd = conn.CreateCommand();

                // Names-only template used when dontIncludeSchema is set. Its placeholders are 0
                // and 1 for the quote marks, 2 for the schema filter, 3 for the table types, 4 for
                // the concatenation operator and 5 for the ORDER BY clause.
                string strSQL = @"
                    SELECT '{0}' {4} TABLE_NAME {4} '{1}' AS NEW_COLUMN_FORMWAT
                    FROM INFORMATION_SCHEMA.TABLES t 
                    WHERE t.TABLE_TYPE IN ({3}) {2} {5} ";

                string whr = "";
                // Quotes in the schema name are doubled so that it stays inside the SQL string
                // literal.
                if (!string.IsNullOrEmpty(schemaToInclude))
                    whr += string.Format("and t.table_schema='{0}'", schemaToInclude.Replace("'", "''"));

                string viewWhr = "";
                string specialViewWhr = "";
                // Base tables are always listed, and views only when includeView is set.
                string inClause = "'BASE TABLE'";

                if (includeView)
                    inClause = "'BASE TABLE','VIEW'";

                string strOrderBy = "";
                string strSpecialOrderBy = "";
                // The extra ORDER BY text is a whole ORDER BY clause placed at the end of the query.
                if (!string.IsNullOrEmpty(schemaToShowAtTop))
                {
                    // The first ordering puts the chosen schema's rows before the rest, with no
                    // order inside either group. The second sorts by schema name with the chosen
                    // one read as an empty string, so it comes first and the others follow
                    // alphabetically.
                    strOrderBy = string.Format(" ORDER BY case when TABLE_SCHEMA='{0}' then 1 else 2  end ", schemaToShowAtTop.Replace("'", "''"));
                    strSpecialOrderBy = string.Format(" ORDER BY case when TABLE_SCHEMA='{0}' then '' else TABLE_SCHEMA  end ", schemaToShowAtTop.Replace("'", "''"));
                }


                if (dontIncludeSchema)
                {
                    viewWhr = string.Format(strSQL, quoteStart, quoteEnd, whr, inClause, concat, strOrderBy);
                    if (!string.IsNullOrEmpty(schemaToShowAtTop))
                        specialViewWhr = string.Format(strSQL, quoteStart, quoteEnd, whr, inClause, concat, strSpecialOrderBy);
                }
                else
                {
                    // Schema-qualified form: with default arguments each row is [schema].[table];
                    // the separator is written into the SQL as a literal.
                    viewWhr = string.Format("SELECT '{0}' {4} TABLE_SCHEMA {4} '{1}' {4} '" + seperator + "' {4} '{0}' {4} TABLE_NAME {4} '{1}' AS NEW_COLUMN_FORMWAT FROM INFORMATION_SCHEMA.TABLES t WHERE t.TABLE_TYPE IN ({3}) {2} {5} ", quoteStart, quoteEnd, whr, inClause, concat, strOrderBy);
                    if (!string.IsNullOrEmpty(schemaToShowAtTop))
                        specialViewWhr = string.Format("SELECT '{0}' {4} TABLE_SCHEMA {4} '{1}' {4} '" + seperator + "' {4} '{0}' {4} TABLE_NAME {4} '{1}' AS NEW_COLUMN_FORMWAT FROM INFORMATION_SCHEMA.TABLES t WHERE t.TABLE_TYPE IN ({3}) {2} {5} ", quoteStart, quoteEnd, whr, inClause, concat, strSpecialOrderBy);

                }


                // When the schema to show first is set, a second query runs and its rows
                // replace those of the first.
                cmd.CommandText = viewWhr;
                try
                {

                    using (var dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            tableList.Add((string)dr["NEW_COLUMN_FORMWAT"]);
                        }

                    }

                    if (!string.IsNullOrEmpty(specialViewWhr))
                    {
                        cmd.CommandText = specialViewWhr;
                        tableList.Clear();
                        using (var dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                tableList.Add((string)dr["NEW_COLUMN_FORMWAT"]);
                            }

                        }
                    }

                }
                catch (Exception oldEx)
                {
                    // On failure, an OLE DB connection falls back to
                    // DataHelper.GetTableListForOledb, which is given tableList before the list is
                    // returned; any other connection type rethrows.
                    if (conn is OleDbConnection)
                    {
                        var cnNet = (OleDbConnection)conn;
                        List<TableInfo> lstTables = DataHelper.GetTableListForOledb(quoteStart, quoteEnd, seperator, dontIncludeSchema, cnNet, tableList, false, false);

                    }
                    else
                    {
                        throw oldEx;
                    }

                }

                return tableList;
            }
            finally
            {
                if (justOpened)
                    conn.Close();
            }
        }

        /// <summary>
        /// As above, for the callers that name these options (the Redshift transfer page): the
        /// names are schema and table joined by includeDotWithSch, else seperator, else "."; the
        /// SQL joins them with "+" where the quotes are SQL Server's brackets and with "||" (the
        /// standard operator of PostgreSQL and Redshift) otherwise. removeEmptyEntries drops blank
        /// names. requestFullDetails and tableOrderByClause are not acted on: the list holds the
        /// names only, in the server's order. (The options come after the strings here, so that
        /// the two methods differ in their types; callers name them.)
        /// </summary>
        public static IEnumerable<string> GetDatabaseTables(IDbConnection conn, string columnNameToCheck1, string columnNameToCheck2, string quoteStart, string quoteEnd, string seperator, string schemaToInclude,
            string tableOrderByClause, string includeDotWithSch, bool removeEmptyEntries, bool requestFullDetails)
        {
            // The first non-empty of includeDotWithSch and seperator wins: "" and "/" give "/",
            // and both empty give ".".
            string schemaSeparator = !string.IsNullOrEmpty(includeDotWithSch) ? includeDotWithSch : !string.IsNullOrEmpty(seperator) ? seperator : ".";
            string concat = quoteStart == "[" ? "+" : "||";
            // dontIncludeSchema and includeView are passed as false, so names always carry the
            // schema, views are left out and no schema is moved first.
            var tables = GetDatabaseTables(conn, columnNameToCheck1, columnNameToCheck2, quoteStart, quoteEnd, schemaSeparator, schemaToInclude, false, false, concat, "");
            // The cast holds because the first overload returns its List<string>; FindAll builds a
            // new list without blank or whitespace-only names.
            return removeEmptyEntries ? ((List<string>)tables).FindAll(t => !string.IsNullOrWhiteSpace(t)) : tables;
        }
    }

}
