/*
 * Turns the text of a SELECT statement into a query description: the listed columns, the table and
 * its alias, a row limit, a WHERE condition tree or OData filter string, ORDER BY columns and
 * named options. ParseSelect picks a grammar file, builds a token reader and calls Parse, which
 * runs fixed stages in order: optional TOP, the column list, FROM, WHERE, ORDER BY, LMTROW and
 * OPTIONS. Each stage reads one token through ReadTokenWithCommentSkip and handles it when it
 * opens that stage's clause; otherwise it pushes the token back with Undo so the next stage sees
 * it. The parser type, fixed at construction, decides how columns and WHERE are parsed and which
 * clauses are accepted; results land in this instance's properties plus Table and TableAlias.
 */
using TelriTor.Common.Parser.Query.Engine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace TelriTor.Common.Parser.Query
{
    /// <summary>
    /// SQL style single parser for NoSQL data.
    /// Supports: 1) OData like From Filter 2) Basic SQL Syntax select ... from ... where ...
    /// </summary>
    public class SelectQuery : Query,ISelectQuery
    {
        /// <summary>
        /// When set, this replaces the built-in column parsing for every select item. It receives
        /// the reader and the item's first token and must consume the rest of that item, because
        /// ParseColumns reads the next token and expects a separator or the token that starts FROM.
        /// </summary>
        public ParseSQLColumnDelegate ParseColumnHandler=null;

        /// <summary>
        /// Filled by ParseSQLWHERE as a tree of conditions; stays null when WHERE is absent or is
        /// turned into the Where string instead.
        /// </summary>
        private List<FilterCondition> _filterConditions;
        /// <summary>
        /// Keyed by the upper-cased option name, so a repeated name in one OPTIONS list makes
        /// Dictionary.Add throw ArgumentException.
        /// </summary>
        private Dictionary<string, QueryOption> _queryOptions;

        /// <summary>
        /// Chosen at construction. It selects the default grammar, whether columns parse as SQL
        /// expressions or plain names, how WHERE is read and whether ORDER BY and OPTIONS are
        /// allowed.
        /// </summary>
        private ParserType _parserType;
        /// <summary>
        /// Set by "TOP n" and again by an LMTROW clause, so the later clause wins; null when
        /// neither appears.
        /// </summary>
        private int? _topRows;
        /// <summary>
        /// Created only when the select list names a column, so it stays null for a select list
        /// that starts with the wildcard.
        /// </summary>
        private List<string> _columns;
        private List<string> _columnsUsed;

        /// <summary>
        /// Filled only by ParseColumnSQL, one entry per select item with its parts, alias and
        /// symbols.
        /// </summary>
        private List<SelectColumn> _selectColumns;
        /// <summary>
        /// Created empty by ParseColumns once a column is seen, and filled by ParseSQLOrderBy.
        /// </summary>
        private List<OrderByColumn> _orderByColumns;

        /// <summary>
        /// Filter text built by ParseODataFilter from every token after WHERE.
        /// </summary>
        private string _where;

        /// <summary>
        /// Only records the parser type; every list stays null until parsing fills it.
        /// </summary>
        public SelectQuery(ParserType parserType)
        {
            _parserType = parserType;
        }

        /// <summary>
        /// The public setter lets callers replace the parsed tree; GetWhereClause reads whatever
        /// list is present.
        /// </summary>
        public List<FilterCondition> FilterConditions
        {
            get { return _filterConditions; }
            set { _filterConditions = value; }
        }

        public Dictionary<string, QueryOption> QueryOptions
        {
            get { return _queryOptions; }
            set { _queryOptions = value; }
        }

        /// <summary>
        /// Private setters on this and the properties below mean their values come only from
        /// parsing.
        /// </summary>
        public int? TopRows
        {
            get { return _topRows; }
            private set { _topRows = value; }
        }


        public List<string> Columns
        {
            get { return _columns; }
            private set { _columns = value; }
        }

        /// <summary>
        /// List of all the columns used in SQL Query separated by comma
        /// </summary>
        public List<string> ColumnsUsed
        {
            get { return _columnsUsed; }
            private set { _columnsUsed = value; }
        }


        public List<SelectColumn> SelectColumns
        {
            get { return _selectColumns; }
            private set { _selectColumns = value; }
        }

        public List<OrderByColumn> OrderByColumns
        {
            get { return _orderByColumns; }
            private set { _orderByColumns = value; }
        }

        public string Where
        {
            get { return _where; }
            private set { _where = value; }
        }

        /// <summary>
        /// Takes the instance to fill, so a derived type can pass its own ISelectQuery. The same
        /// instance is returned after Parse has run over the tokens of query, read with the given
        /// grammar.
        /// </summary>
        protected static ISelectQuery ParseSelectQuery(string query, string grammerFile,ISelectQuery selectQuery)
        {
            ITokenReader reader = TokenReaderFactory.CreateTokenReader(query, grammerFile);

            selectQuery.Parse(reader);
            return selectQuery;
        }

        /// <summary>
        /// Always throws, so code after a call never runs. When a token is given, its line,
        /// position and length are copied onto the exception so callers can point at the offending
        /// text.
        /// </summary>
        private void RaiseError(string message, QueryToken token = null)
        {
            var ex = new ParseException(message);

            if (token != null)
            {
                ex.LineNumber = token.LineNumber;
                ex.LinePosition = token.LinePosition;
                ex.TokenLength = token.Length;
            }

            throw ex;
        }

        /// <summary>
        /// Entry point: an explicit grammer file wins over the type's default, then a new
        /// SelectQuery of that type is filled and returned. For example, ParseSelect(text,
        /// ParserType.SQL) parses with the grammar listed for SQL.
        /// </summary>
        public static ISelectQuery ParseSelect(string query, ParserType parserType, string grammerfile = null)
        {

            string grammerFile = GetGrammerFileForParser(parserType, grammerfile);
            ISelectQuery selectQuery=new SelectQuery(parserType);
            return ParseSelectQuery(query, grammerFile,selectQuery);
        }

        /// <summary>
        /// A non-empty grammerFile is returned unchanged. Otherwise each supported parser type maps
        /// to one grammar file, and any other value throws ArgumentOutOfRangeException.
        /// </summary>
        protected static string GetGrammerFileForParser(ParserType parserType, string grammerFile = null)
        {
            if (!string.IsNullOrEmpty(grammerFile))
                return grammerFile;
            
            switch (parserType)
            {
                case ParserType.AmazonDynamoDBSQL:
                    return "source/packages/CalendarParser/dynamodb.egt";
                case ParserType.AzureTableStorageSQL:
                    return "source/packages/CalendarParser/atsql.egt";
                case ParserType.MongoDBSQL:
                    return "source/packages/CalendarParser/mongodbsql.egt";
                case ParserType.OdbcSQL:
                    return "source/packages/CalendarParser/odbc.egt";
                case ParserType.SQL:
                    return "source/packages/CalendarParser/gensql.egt";
                default:
                    throw new System.ArgumentOutOfRangeException("Invalid SQL Engine Type");
            }

        }


        /// <summary>
        /// The first non-comment token must be the terminal SELECT. Otherwise a ParseException
        /// without position data is thrown directly, not through RaiseError.
        /// </summary>
        public void Parse(ITokenReader reader)
        {

            var firstToken = ReadTokenWithCommentSkip(reader);

            if (firstToken == null || firstToken.SymbolType != SymbolType.Terminal || !firstToken.NameEquals(SymbolConstants.SELECT))
                throw new ParseException(Resources.egtDMLStrErrSELinvalQuery);

            ParseInternal(reader);
        }

        /// <summary>
        /// Each pass of the loop lets ReadMultilineCommentTokenSkipIfNeeded consume one line or
        /// block comment. The loop stops when the next token is not a comment; that method has
        /// pushed it back, so Read returns it.
        /// </summary>
        protected QueryToken ReadTokenWithCommentSkip(ITokenReader reader)
        {
            while (ReadMultilineCommentTokenSkipIfNeeded(reader)) ;
            
            return reader.Read();
        }

        /// <summary>
        /// After SELECT, either TOP follows, or the token is pushed back with Undo so ParseColumns
        /// reads it as the first column. End of input or a non-terminal token raises an error.
        /// </summary>
        private void ParseInternal(ITokenReader reader)
        {
            var token = ReadTokenWithCommentSkip(reader);
            if (token != null)
            {
                if (token.SymbolType == SymbolType.Terminal)
                {
                    if (token.NameEquals(SymbolConstants.TOP))
                    {
                        ParseTopRows(reader);
                        return;
                    }
                    reader.Undo();
                    ParseColumns(reader);
                    return;
                }
            }
            RaiseError(Resources.egtDMLStrErrSELexpectStar, token);
        }

        /// <summary>
        /// Needs a NUMLITERAL that int.TryParse accepts: "TOP 10" sets TopRows to 10, while a
        /// number above Int32.MaxValue fails TryParse and raises the TOP error.
        /// </summary>
        private void ParseTopRows(ITokenReader reader)
        {
            var token = ReadTokenWithCommentSkip(reader);
            if (token != null)
            {
                if (token.NameEquals(SymbolConstants.NUMLITERAL))
                {
                    int pv;
                    if (int.TryParse(token.Text , out pv))
                    {
                        TopRows = pv;
                        ParseColumns(reader);
                        return;
                    }
                }
            }
            RaiseError(Resources.egtDMLStrErrTOPexpectNum, token);
        }

        /// <summary>
        /// Loops over select items until the wildcard. After each item a separator continues the
        /// loop, the FROM-start token is pushed back and ends it, and anything else raises. For "a,
        /// b FROM t" it parses a, reads the separator, parses b, then sees FROM, undoes it and
        /// leaves the loop.
        /// </summary>
        private void ParseColumns(ITokenReader reader)
        {
            var token = ReadTokenWithCommentSkip(reader);

            if (token == null)
                RaiseError(Resources.egtDMLStrErrSELnoColFound);

            // The wildcard ends the loop without anything more being consumed; the read below must
            // then find the FROM-start token right after it.
            while (token != null && !token.NameEquals(Wildcard))
            {
                // For the two SQL types any token may start a column, so expressions and literals
                // are allowed; other types need an ID token.
                if (token.NameEquals(SymbolConstants.ID) || _parserType==ParserType.OdbcSQL || _parserType == ParserType.SQL)
                {
                    if (Columns == null)
                        Columns = new List<string>();

                    if (this.SelectColumns == null)
                        this.SelectColumns = new List<SelectColumn>();

                    if (this.OrderByColumns == null)
                        this.OrderByColumns = new List<OrderByColumn>();


                    ParseColumn(reader, token);  

                    token = ReadTokenWithCommentSkip(reader);
                    if (token != null)
                    {
                        if (token.NameEquals(SymbolConstants.DELIM)) //Separator
                        {
                            token = ReadTokenWithCommentSkip(reader);
                            continue;
                        }

                        if (token.NameEquals(SymbolConstants.STARTREFER)) //Stop 
                        {
                            reader.Undo();
                            break;
                        }
                    }
                    RaiseError(Resources.egtDMLStrErrSELexpectCol, token);
                    
                }
                else
                    RaiseError(Resources.egtDMLStrErrSELnoColFound, token);
            }

            // Both the wildcard path and the column-list path arrive here with FROM as the next
            // token; any other token raises.
            var tok = ReadTokenWithCommentSkip(reader);
            if (tok == null || !tok.NameEquals(SymbolConstants.STARTREFER))
                RaiseError(Resources.egtDMLStrErrSELexpectCol, tok);

            // The stages run in this fixed order, and each pushes back a token that is not its own
            // clause. Clauses must therefore appear as WHERE, ORDER BY, LMTROW, OPTIONS; a clause
            // out of that order reaches a later stage that rejects it.
            ParseFrom(reader);
            ParseOptionalClauses(reader);
            ParseGroupBy(reader);
            ParseSortBySimpleSyntax(reader);
            ParseOptionsSyntax(reader);

        }

        /// <summary>
        /// A custom handler takes precedence over the SQL parser, which takes precedence over plain
        /// name parsing.
        /// </summary>
        private void ParseColumn(ITokenReader reader, QueryToken token)
        {
            
            //Custom column handler exist?
            if(ParseColumnHandler!=null)
            {
                ParseColumnHandler(reader,token);
                return;
            }

            if (_parserType == ParserType.SQL || _parserType == ParserType.OdbcSQL) //Treat it as SQL
            {
                ParseColumnSQL(token, reader);
                return;
            }

            //Simple column parse columns only
            ParseColumnSimple(token, reader);
        }

        /// <summary>
        /// Reads one select item up to a separator, the FROM-start token or end of input at
        /// parenthesis depth zero, recording its text parts and symbols. The first ID or wildcard
        /// seen becomes the column. Outside parentheses it is extended by peeking and consuming
        /// following tokens until a separator, AS or FROM, or until an ID follows an ID, which is
        /// taken as the alias. So tokens dbo . col then FROM give "dbo.col", which ParseTableParts
        /// splits into name, database and schema.
        /// </summary>
        private void ParseColumnSQL(QueryToken token, ITokenReader reader)
        {
            List<string> parts = new List<string>();
            List<string> colPartsAlt = null;
            List<Symbol> colSymbols = new List<Symbol>();
            

            string alias = string.Empty;
            string columnName = string.Empty;
            string db = string.Empty;
            string schema = string.Empty;


            // Tracks open parentheses. Tokens inside them are collected but not scanned for a
            // column name, and closing the outermost one checks for an alias, as in "(a + b)
            // total".
            Stack<QueryToken> parens = new Stack<QueryToken>();
            
            
            while (true)
            {
                var txt = token.Text;
                colSymbols.Add(token.Symbol);

                if (token.Text == BraceOpen)
                    parens.Push(token);


                if (token.Text == BraceClose)
                {
                    // An unmatched ")" leaves nothing to pop, and Stack.Pop throws
                    // InvalidOperationException.
                    var t = parens.Pop();
                    if (parens.Count == 0)
                        ParseAlias(reader, ref alias);
                }
                    


                if (string.IsNullOrEmpty(columnName))
                {
                    if (IsColumn(token) || txt == Wildcard)
                    {
                        //----- Start Cond
                        var col = token.Text;
                        var lastT = token;

                        // The look-ahead scan runs only at depth zero; inside parentheses the
                        // single ID token becomes the column name.
                        if (parens.Count <= 0)
                        {

                            while (true)
                            {
                                var next = reader.PickNext();
                                if (next == null || next.Symbol.Name == SymbolConstants.DELIM ||
                                    next.Symbol.Name == SymbolConstants.AS ||
                                    next.Symbol.Name == SymbolConstants.STARTREFER)
                                {
                                    colPartsAlt = col.SplitAndKeep(new[] { '.' }).ToList();
                                    break;
                                }

                                if (lastT != null)
                                {
                                    // Two ID tokens in a row, as in "name n", mean the second is
                                    // an alias. It is only peeked, so the outer loop later reads
                                    // it into parts and symbols.
                                    if (IsColumn(lastT))
                                    {
                                        if (IsColumn(next))
                                        {
                                            colPartsAlt = col.SplitAndKeep(new[] { '.' }).ToList();
                                            alias = next.Text;
                                            break;
                                        }

                                    }
                                }


                                // The peeked token is appended and then consumed, so tokens eaten
                                // here never pass through the outer loop or the parenthesis stack.
                                col += next.Text;

                                lastT = reader.Read();


                            } //Searching loop
                        } //If condition

                        //Parse column
                        columnName = ParseTableParts(col, out db, out schema);


                        // An alias is searched for after the name only when the scan did not
                        // already find one.
                        if (string.IsNullOrEmpty(alias))
                            ParseAlias(reader,ref alias);

                        //----- End Cond
                    }
                }

                parts.Add(txt);

                // The loop continues inside parentheses even across separators. At depth zero,
                // null, a separator or the FROM-start token ends the item.
                token = ReadTokenWithCommentSkip(reader);
                
                if (parens.Count == 0)
                {
                    if (token == null)
                        break;
                    if (token.Symbol.Name == SymbolConstants.DELIM)
                        break;
                    if (token.Symbol.Name == SymbolConstants.STARTREFER)
                        break;
                }
            }

            // columnName stays empty when the item held no ID or wildcard, such as a bare literal,
            // and that empty string is still added.
            Columns.Add(columnName);
            // When the scan assembled the name, the split of that assembled text replaces the raw
            // token texts as the item's parts.
            if (colPartsAlt != null)
                parts = colPartsAlt;

            SelectColumns.Add(new SelectColumn(columnName)
            {
                Database = db,
                Schema = schema,
                ColumnAlias = alias,
                Parts = parts,
                Symbols = colSymbols
            });
            // The terminating token read by the loop is pushed back so ParseColumns reads it and
            // decides whether another item follows.
            reader.Undo();
        }

        /// <summary>
        /// Accepts an optional AS and then an ID. The alias token is peeked but not consumed, while
        /// an AS token is consumed by AcceptTokenExact.
        /// </summary>
        private void ParseAlias(ITokenReader reader,ref string alias)
        {
            var asToken = reader.PickNext();
            if (asToken != null)
            {
                var didAsUsed = AcceptTokenExact(reader,ref asToken, SymbolConstants.AS);

                if (IsColumn(asToken))
                {
                    alias = ParseAlias(asToken);
                }
            }
        }

        /// <summary>
        /// On a match the token is consumed and the ref is replaced by a peek at the following
        /// token. On no match the reader is left untouched and false is returned.
        /// </summary>
        private bool AcceptTokenExact(ITokenReader reader, ref QueryToken token, string symbolName)
        {
            if (token.NameEquals(symbolName))
            {
                var eat = reader.Read();
                token = reader.PickNext();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns True if token is not operator or delimiter 
        /// </summary>
        /// <param name="token"> token</param>
        /// <returns></returns>
        private bool IsColumn(QueryToken token)
        {
            // Only tokens whose symbol is ID count; null, literals, keywords and punctuation all
            // return false.
            return token != null && token.NameEquals(SymbolConstants.ID);
        }

        /// <summary>
        /// The alias text goes through the same database and schema split, and only the final name
        /// part is kept.
        /// </summary>
        private static string ParseAlias(QueryToken token)
        {
            string database,schema;
            return ParseTableParts(token, out database, out schema);
        }

        private static string ParseTableParts(string token, out string db, out string schema)
        {
            // DataHelper.ParseDbSchemaTable returns the name part and fills db and schema from the
            // qualified text.
            return DataHelper.ParseDbSchemaTable(token, out db, out schema);
        }
        private static string ParseTableParts(QueryToken token, out string db, out string schema)
        {
            return ParseTableParts(token.Text, out db, out schema);
        }

        /// <summary>
        /// No alias or qualifier handling here. The token text loses its leading '[' and trailing
        /// ']' characters, so "[Name]" becomes "Name", and nothing further is read.
        /// </summary>
        private void ParseColumnSimple(QueryToken token, ITokenReader reader)
        {
            //Simply Parse Columns
            string col = token.Text.TrimStart('[').TrimEnd(']');
            Columns.Add(col);
        }

        /// <summary>
        /// The table must be an ID token. An ID right after it is taken as the table alias and
        /// consumed; any other token is left for the clause stages.
        /// </summary>
        private void ParseFrom(ITokenReader reader)
        {
            var token = ReadTokenWithCommentSkip(reader);

            if (!IsColumn(token))
                RaiseError(Resources.egtDMLStrErrSELexpectTableName, token);

            this.Table = AliasName(token);

            var alias = reader.PickNext();
            if (IsColumn(alias))
            {
               

                this.TableAlias = AliasName(alias);

                var didEat = reader.Read(); //Eat Token
            }

            
        }

        /// <summary>
        /// Strips leading '[' and trailing ']' characters, so "[Orders]" gives "Orders".
        /// </summary>
        private static string AliasName(QueryToken token)
        {
            return token.Text.TrimStart('[').TrimEnd(']');
        }

        /// <summary>
        /// Accepts WHERE, ORDERBY, LMTROW or OPTIONS and raises on anything else. Only WHERE is
        /// handled here; the others are pushed back for the later stages, and end of input ends
        /// parsing quietly.
        /// </summary>
        private void ParseOptionalClauses(ITokenReader reader)
        {
            var token = ReadTokenWithCommentSkip(reader);
            if (token == null)
                return;

            if (!token.NameEquals(SymbolConstants.WHERE))
                if (!token.NameEquals(SymbolConstants.ORDERBY))
                    if (!token.NameEquals(SymbolConstants.LMTROW))
                        if (!token.NameEquals(SymbolConstants.OPTIONS))
                            RaiseError(Resources.egtDMLStrErrSELinvalidOpt, token);

            if (token.NameEquals(SymbolConstants.WHERE))
            {
                // This type gets WHERE as an OData filter string in Where. That path consumes
                // every remaining token, so no later clause is recognised after it.
                if (_parserType == ParserType.AzureTableStorageSQL)
                {
                    ParseODataFilter(reader);
                    return;
                }

                // The remaining supported types build the FilterConditions tree.
                if (_parserType == ParserType.AmazonDynamoDBSQL)
                {
                    ParseSQLWHERE(reader);
                    return;
                }

                if (_parserType == ParserType.SQL)
                {
                    ParseSQLWHERE(reader);
                    return;
                }

                if (_parserType == ParserType.MongoDBSQL)
                {
                    ParseSQLWHERE(reader);
                    return;
                }

                if (_parserType == ParserType.OdbcSQL)
                {
                    ParseSQLWHERE(reader);
                    return;
                }

                // Reached only for a parser type that none of the branches above covers.
                throw new Exception("Invalid SQL Engine Type" + _parserType.ToString());
            }

            reader.Undo();
                

        }
        
        /// <summary>
        /// Handles ORDER BY for the SQL-style types. ORDERBY must be followed by a KEYWORD token,
        /// which is consumed before the column list is read; other types throw ParseException.
        /// ORDERBY without that KEYWORD is pushed back and then rejected by
        /// ParseSortBySimpleSyntax.
        /// </summary>
        private void ParseGroupBy(ITokenReader reader)
        {

            var token = ReadTokenWithCommentSkip(reader);

            if (token == null)
                return;

            if (!token.NameEquals(SymbolConstants.ORDERBY))
                if (!token.NameEquals(SymbolConstants.LMTROW))
                    if (!token.NameEquals(SymbolConstants.OPTIONS))
                        RaiseError(Resources.egtDMLStrErrSELinvalidClause, token);
            
            var nextToken = reader.PickNext();

            if (token.NameEquals(SymbolConstants.ORDERBY) && nextToken != null)
            {
                if (nextToken.NameEquals(SymbolConstants.KEYWORD))
                {
                    if (_parserType == ParserType.MongoDBSQL || _parserType == ParserType.SQL || _parserType == ParserType.OdbcSQL)
                    {
                        // PickNext only peeked the KEYWORD token, so it is consumed here before
                        // the columns are read.
                        var eat = ReadTokenWithCommentSkip(reader);
                        ParseSQLOrderBy(reader);
                        return;
                    }
                    throw new ParseException("SQL ORDERBY Clause is not supported by PARSER ENGINE " + _parserType.ToString());
                }
            }
            reader.Undo();
        }

        /// <summary>
        /// LMTROW n overwrites any TOP value. The number is read with reader.Read and
        /// Convert.ToInt32, which throws FormatException or OverflowException for non-numeric or
        /// too-large text instead of raising a ParseException.
        /// </summary>
        private void ParseSortBySimpleSyntax(ITokenReader reader)
        {
            var token = ReadTokenWithCommentSkip(reader);

            if (token == null)
                return;

            if (!token.NameEquals(SymbolConstants.LMTROW))
                if (!token.NameEquals(SymbolConstants.OPTIONS))
                    RaiseError(Resources.egtDMLStrErrSELinvalidClause, token);

            if (token.NameEquals(SymbolConstants.LMTROW))
            {
                var tok = reader.Read();
                TopRows = Convert.ToInt32(tok.Text);
                return;
            }
            reader.Undo();
        }

        /// <summary>
        /// OPTIONS followed by "(" is parsed as name/value pairs for the two types that allow it;
        /// other types throw when "(" follows.
        /// </summary>
        private void ParseOptionsSyntax(ITokenReader reader)
        {
            var token = ReadTokenWithCommentSkip(reader);

            if (token == null)
                return;

            if (!token.NameEquals(SymbolConstants.OPTIONS))
                RaiseError(Resources.egtDMLStrErrSELinvalidClause, token);

            var nextToken = reader.PickNext();
            if (token.NameEquals(SymbolConstants.OPTIONS) && nextToken != null)
            {
                if (nextToken.Text == BraceOpen)
                {
                    if (_parserType == ParserType.AmazonDynamoDBSQL || _parserType == ParserType.OdbcSQL)
                    {
                        var eat = ReadTokenWithCommentSkip(reader);
                        ParseOptionsPairs(reader);
                        return;
                    }
                    throw new System.Exception("SQL OPTIONS Clause is not supported by PARSER ENGINE " + _parserType.ToString());
                }
            }
            // Without "(", the tokens are pushed back. AmazonDynamoDBSQL returns without error,
            // and every other type throws.
            reader.Undo();
            if (nextToken != null)
                reader.Undo();

            if (_parserType != ParserType.AmazonDynamoDBSQL)
            {
                throw new ParseException("Options not supported for " + token.Text);
            }
        }

        /// <summary>
        /// Reads delimited pairs until ")" or end of input. For A=1, a delimiter, then B and ")",
        /// it adds A, peeks B and continues, then adds B, whose parse already consumed ")", and
        /// finds nothing left so it returns. A token after that ")" breaks the loop and raises
        /// below.
        /// </summary>
        private void ParseOptionsPairs(ITokenReader reader)
        {

            if (QueryOptions == null)
                QueryOptions = new Dictionary<string, QueryOption>();

            do
            {
                QueryToken nextToken;
                var opt = ParseOptionNameValuePair(reader, out nextToken);
                QueryOptions.Add(opt.Name, opt);

                var expectComma = reader.PickNext();

                if (expectComma == null)
                    return;

                // A ")" still unread, as after a trailing delimiter, is consumed and ends the
                // list.
                if (expectComma.Text == ")") //Parent closed no more use .. return
                {
                    var eat = ReadTokenWithCommentSkip(reader); //Read closed parent
                    return;
                }

                if (nextToken != null && nextToken.Text == ")") //Parent closed no more use .. break
                    break;
            }
            while (true); //until we get )

            // Only a ")" consumed by the pair parser leads here, and nothing may follow it.
            var expectEnd = ReadTokenWithCommentSkip(reader);

            if (expectEnd != null)
                throw new ParseException("Token '" + expectEnd.Text + "' Not Expected after Options");
        }

        /// <summary>
        /// Parses NAME or NAME = VALUE, each ended by the options delimiter or ")". It returns null
        /// at end of input and reports the consumed terminator through nextToken. Names are
        /// upper-cased with the invariant culture, so "maxRows" is stored as "MAXROWS".
        /// </summary>
        private QueryOption ParseOptionNameValuePair(ITokenReader reader, out QueryToken nextToken)
        {
            var optNameToken = ReadTokenWithCommentSkip(reader);

            if (optNameToken == null)
            {
                nextToken = null;
                return null;
            }

            nextToken = ReadTokenWithCommentSkip(reader);
            if (nextToken == null)
                throw new ParseException("Unexpected end of statement");

            QueryToken optValueToken = null;
            // "=" means a value must follow and be a literal or symbol. A delimiter or ")" means a
            // flag with no value; anything else throws.
            if (nextToken.Text == TextInfo.OptionEqualSign)
            {
                optValueToken=ReadTokenWithCommentSkip(reader);
                if (optValueToken == null)
                    throw new Exception("Option " + optNameToken.Text + " cannot have null value");

                if (optValueToken.IsLiteralOrSymbol() == false)
                    throw new ParseException("Option " + optNameToken.Text + " cannot have null value");
            
            }
            else if (nextToken.Text == TextInfo.OptionsDelimiter)
            {
                //We do not expect anything
            }
            else if (nextToken.Text == ")")
            {
                //We do not expect anything
            }
            else
                throw new ParseException("Unexpected token after option " + optNameToken.Text);


            if (optValueToken != null)
            {
                object optValue = optValueToken.Text;

                if (optValueToken.Symbol.Name == SymbolConstants.NUMLITERAL)
                    optValue = Convert.ToInt64(optValue);
                else if (optValueToken.Symbol.Name == SymbolConstants.DECLITERAL)
                    optValue = Convert.ToDouble(optValue);
                else if (optValueToken.Symbol.Name == SymbolConstants.DATELITERAL)
                    optValue = DateTime.Parse(optValue.ToString());
                else if (optValueToken.Symbol.Name == SymbolConstants.BOOLLITERAL)
                    optValue = Convert.ToBoolean(optValue.ToString());

                // After a value one more token is consumed; it must be the delimiter, ")" or end
                // of input.
                nextToken = ReadTokenWithCommentSkip(reader);
                if (nextToken != null)
                {
                    if (nextToken.Text != TextInfo.OptionsDelimiter && nextToken.Text != ")")
                        RaiseError("Unexpected token after option " + optNameToken.Text, nextToken);
                }


                // Strips spaces, tabs and single or double quotes from both ends, so the literal
                // 'abc' is stored as abc.
                if (optValue != null)
                    optValue = optValue.ToString().Trim(" \t\"'".ToCharArray()); //trim spaces and quote from sides

                return new QueryOption()
                {
                    Name = optNameToken.Text.ToUpperInvariant(),
                    Value = optValue
                };
            }

            // A flag option carries only its name; Value is left at its default.
            return new QueryOption()
            {
                Name = optNameToken.Text.ToUpperInvariant()
            };
        }

        /// <summary>
        /// Reads columns separated by the options delimiter. The first other token is pushed back
        /// for the next stage, and end of input stops the list.
        /// </summary>
        private void ParseSQLOrderBy(ITokenReader reader)
        {

            if (this.OrderByColumns == null)
                this.OrderByColumns = new List<OrderByColumn>();

            while (true)
            {
                //Pattern 1 ID DIR	        - Eg: "City Desc"
                var ocol = ReadOrderByColumn(reader);
                if (ocol != null)
                {
                    this.OrderByColumns.Add(ocol);
                }
                else
                {
                    break;
                }

                var token = ReadTokenWithCommentSkip(reader);
                
                if (token == null)
                    break;


                if (token.Text != TextInfo.OptionsDelimiter)
                {
                    reader.Undo();
                    break;
                }
                
            }
        }

        /// <summary>
        /// Any token is accepted as the column name. An immediately following SORTASC or SORTDESC
        /// symbol is consumed; SORTDESC sets Descending, and a bare name sorts ascending.
        /// </summary>
        private OrderByColumn ReadOrderByColumn(ITokenReader reader)
        {
            var token = ReadTokenWithCommentSkip(reader);

            if (token == null)
                return null;

            var nextTok = reader.PickNext();
            bool isDesc = false;
            if (nextTok != null)
            {
                if ((nextTok.Symbol.Name == SymbolConstants.SORTASC || nextTok.Symbol.Name == SymbolConstants.SORTDESC))
                {
                    isDesc = nextTok.Symbol.Name == SymbolConstants.SORTDESC;
                    var tok = ReadTokenWithCommentSkip(reader);
                }
            }
            return new OrderByColumn(token.Text) {Descending = isDesc};
        }

        /// <summary>
        /// Builds " name direction ," for each column, writing the SORTASC or SORTDESC constant,
        /// then trims trailing characters of the options delimiter; the leading space stays.
        /// Returns null when there is no list or it is empty.
        /// </summary>
        public string GetOrderByClause()
        {
            if (OrderByColumns != null)
            {
                if (OrderByColumns.Count > 0)
                {
                    string SQLOrderByClause = "";

                    foreach (var col in OrderByColumns)
                        SQLOrderByClause += string.Format(" {0} {1} ,", col.ColumnName, col.Descending ? SymbolConstants.SORTDESC : SymbolConstants.SORTASC);

                    SQLOrderByClause = SQLOrderByClause.TrimEnd(TextInfo.OptionsDelimiter.ToCharArray());

                    return SQLOrderByClause;
                }
            }
            return null;

        }
        /// <summary>
        /// Joins each top-level condition's ToString(false), each followed by a space. Returns null
        /// when no condition tree was built, which includes the OData path.
        /// </summary>
        public string GetWhereClause(bool newLines = false)
        {
            if (FilterConditions == null || FilterConditions.Count == 0)
                return null;

            StringBuilder sb = new StringBuilder();
            foreach (var cond in FilterConditions)
            {
                sb.Append(cond.ToString(false)).Append(" ");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Reading and undoing one token checks that WHERE is followed by something. A fresh list
        /// replaces any earlier conditions, and the parenthesis counter is shared by reference
        /// through the recursion.
        /// </summary>
        private void ParseSQLWHERE(ITokenReader reader)
        {
            var peek = ReadTokenWithCommentSkip(reader);
            if (peek == null)
                RaiseError(Resources.egtDMLStrErrSELinvalidWhereClause);
            reader.Undo();


            this.FilterConditions = new List<FilterCondition>();
            var parens = 0;
            var inner = this.FilterConditions;

            SQLWherePartRec(reader, inner, ref parens, null);
            var pp = 0;
            ValidateInnerConditions(FilterConditions, ref pp);
        }

        /// <summary>
        /// Builds the condition tree for one nesting level. Tokens collect into the current
        /// condition, AND or OR closes it and starts the next, "(" opens a child filled by a
        /// recursive call, and ")" closes the level. For a = 1 AND (b = 2 OR c = 3), the top list
        /// gets a = 1 with AND as its next operation, plus a group whose inner list holds b = 2
        /// with OR and c = 3.
        /// </summary>
        private void SQLWherePartRec(ITokenReader reader, List<FilterCondition> fp, ref int parens, FilterCondition parent)
        {
            FilterCondition fc=null;

            if (fp == null)
                throw new Exception("Invalid SQL Filter . (Missing where condition(s) ?)");

            while (true)
            {
                var t2 = ReadTokenWithCommentSkip(reader);

                if (t2 == null)
                    break;

                // ORDER BY or OPTIONS ( ends the WHERE clause, and the clause token is pushed back
                // for the later stages.
                if (SQLWhereExit(reader, t2))
                    break;

                if (t2.Text == BraceOpen)
                {
                    parens++;
                    fc = NewCondition(fp, parent);
                    // The new condition passed as parent becomes the group. After the recursive
                    // call fc still points at it, so a following AND or OR sets the group's next
                    // operation.
                    SQLWherePartRec(reader, fc.InnerConditions, ref parens, fc);
                }
                else if (t2.Text == BraceClose)
                {
                    // Closing a level finalises the last condition at this depth and returns to
                    // the caller's level.
                    parens--;
                    SetConditionParts(fc, null);
                    return;
                }
                else if (IsAnd(t2.Symbol) || IsOr(t2.Symbol))
                {
                    SetConditionParts(fc, t2);
                    // When "(" follows, no condition is created here, because the "(" branch
                    // creates the group itself.
                    if (reader.PickNextExact(BraceOpen) == null)
                        fc = NewCondition(fp, parent); //Next condition is NEW new *COND* not nested
                }
                else if (SQLWhereIsLike(reader, t2))
                {
                    // These helpers add to fc directly, so they rely on an earlier operand token
                    // having created it.
                    SQLWherePartLike(reader, fc, t2);
                }
                else if (SQLWhereIsIn(reader, t2))
                {
                    SQLWherePartIn(reader, fc, t2);
                }
                else
                {
                    //Means no other combination came into play set to current context
                    //REMEMBER THIS IS THE LAST ELSE OF THIS CONDITION

                    if (fc == null)
                        fc = NewCondition(fp, parent);

                    // The first plain token of a condition creates it; later ones, such as
                    // operator and value, append in order.
                    fc.Tokens.Add(t2);

                }
            }
            // End of input or an exit clause still finalises the last open condition.
            if (fc != null)
                SetConditionParts(fc, null);
        }

        /// <summary>
        /// These classifiers each accept two or three symbol names for one operator and are public
        /// static for use outside this parser.
        /// </summary>
        public static bool IsOr(Symbol symbol)
        {
            return symbol.Name == SymbolConstants.OR || symbol.Name == SymbolConstants.SOQOR;
        }
        public static bool IsAnd(Symbol symbol)
        {
            return symbol.Name == SymbolConstants.AND || symbol.Name == SymbolConstants.SOQAND;
        }
        public static bool IsNot(Symbol symbol)
        {
            return symbol.Name == SymbolConstants.NOT || symbol.Name == SymbolConstants.SOQNOT;
        }
        public static bool IsEq(Symbol symbol)
        {
            return symbol.Name == SymbolConstants.SOQEQ || symbol.Name == TextInfo.FilterClause_Eq;
        }
        public static bool IsNotEq(Symbol symbol)
        {
            return symbol.Name == TextInfo.FilterClause_NotEq_Alt ||symbol.Name == SymbolConstants.SOQNOTEQ2 ||  symbol.Name == SymbolConstants.SOQNOTEQ1;
        }
        public static bool IsGt(Symbol symbol)
        {
            return symbol.Name == SymbolConstants.SOQTHAN ||  symbol.Name == SymbolConstants.SOQQT; 
        }
        public static bool IsLt(Symbol symbol)
        {
            return  symbol.Name == SymbolConstants.SOQLTHAN || symbol.Name == SymbolConstants.SOQLT;
        }
        public static bool IsGtEq(Symbol symbol)
        {
            return symbol.Name == TextInfo.FilterClause_GtEq || symbol.Name == SymbolConstants.SOQGEQ;
        }
        public static bool IsLtEq(Symbol symbol)
        {
            return symbol.Name == SymbolConstants.SOQELT || symbol.Name == SymbolConstants.SOQLEQ;
        }

        /// <summary>
        /// True for the IN or NOT IN clause symbols, or for SOQNOT when IN is the next token.
        /// </summary>
        private static bool SQLWhereIsIn(ITokenReader reader, QueryToken token)
        {
            return token.Symbol.Name == SymbolConstants.INCLAUSE || token.Symbol.Name == SymbolConstants.NOTINCLAUSE || (token.NameEquals(SymbolConstants.SOQNOT) && reader.PickNextExact(SymbolConstants.IN) != null);
        }

        /// <summary>
        /// The same test for LIKE and NOT LIKE.
        /// </summary>
        private static bool SQLWhereIsLike(ITokenReader reader, QueryToken token)
        {
            return token.Symbol.Name == SymbolConstants.LIKECLAUSE || token.Symbol.Name == SymbolConstants.NOTLIKECLAUSE || (token.NameEquals(SymbolConstants.SOQNOT) && reader.PickNextExact(SymbolConstants.LIKE) != null) ; 
        }

        /// <summary>
        /// Only ORDERBY followed by a KEYWORD, or OPTIONS followed by "(", ends the WHERE clause;
        /// the Undo pushes the read clause token back.
        /// </summary>
        private static bool SQLWhereExit(ITokenReader reader, QueryToken token)
        {
            if (token.Symbol.Name == SymbolConstants.ORDERBY)
            {
                if (reader.PickNextExact(SymbolConstants.KEYWORD) != null)
                {
                    reader.Undo();
                    return true;
                }

            }
            if (token.Symbol.Name == SymbolConstants.OPTIONS)
            {
                if (reader.PickNextExact(BraceOpen) != null)
                {
                    reader.Undo();
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Stores the clause token, plus the following LIKE token for NOT LIKE, then makes three
        /// more reads: the first and third are stored, and the middle one is read and dropped.
        /// </summary>
        private void SQLWherePartLike(ITokenReader reader, FilterCondition currentCondition, QueryToken tok)
        {
            if (tok.NameEquals(SymbolConstants.SOQNOT))
            {
                if (reader.PickNextExact(SymbolConstants.LIKE) != null)
                {
                    currentCondition.Tokens.Add(tok);
                    var lieke = ReadTokenWithCommentSkip(reader);
                    currentCondition.Tokens.Add(lieke);
                }
                else
                    currentCondition.Tokens.Add(tok);
            }
            else
                currentCondition.Tokens.Add(tok);

            currentCondition.Tokens.Add(reader.Read(true)); //colname
            var like = reader.Read(); //like
            currentCondition.Tokens.Add(reader.Read(true)); //right side
        }

        /// <summary>
        /// Stores the clause token, then every following token up to and including the first ")" or
        /// end of input, so the whole value list lands in the condition's tokens.
        /// </summary>
        private void SQLWherePartIn(ITokenReader reader, FilterCondition currentCondition, QueryToken tok)
        {
            if (tok.NameEquals(SymbolConstants.SOQNOT))
            {
                if (reader.PickNextExact(SymbolConstants.IN) != null)
                {
                    currentCondition.Tokens.Add(tok);
                    var lieke = ReadTokenWithCommentSkip(reader);
                    currentCondition.Tokens.Add(tok);
                }
                else
                    currentCondition.Tokens.Add(tok);
            }
            else
                currentCondition.Tokens.Add(tok);

            while (true)
            {
                var tok1 = ReadTokenWithCommentSkip(reader);
                if (tok1 == null)
                    break;
                if (tok1.Text == BraceClose)
                {
                    currentCondition.Tokens.Add(tok1);
                    return;
                }

                currentCondition.Tokens.Add(tok1);
            }
        }


        /// <summary>
        /// The condition records its parent and is appended to the given list, either the root list
        /// or the parent's InnerConditions.
        /// </summary>
        private FilterCondition NewCondition(List<FilterCondition> fp, FilterCondition parent)
        {
            var cond = new FilterCondition(parent);
            fp.Add(cond);
            return cond;
        }

        /// <summary>
        /// Token 0 is the left operand and token 1 the operator. For IN, NOT IN, LIKE and NOT LIKE,
        /// the right side is every literal or symbol from token 2 on; otherwise it is token 2
        /// alone, and with fewer than three tokens it is null. A condition with no tokens, such as
        /// a group, only gets its next operation.
        /// </summary>
        void SetConditionParts(FilterCondition currentCondition, QueryToken nextToken)
        {
            var parts = currentCondition.Tokens;    //All parts

            if (parts.Count > 0)
            {
                QueryToken firstPart = parts[0];
                QueryToken opPart = parts[1];
                QueryToken secondPart = null;
                List<QueryToken> secondParts = null;

                if (parts.Count >= 3)
                {
                    if (opPart.Name == SymbolConstants.INCLAUSE || opPart.Name == SymbolConstants.NOTINCLAUSE || opPart.Name == SymbolConstants.LIKECLAUSE || opPart.Name == SymbolConstants.NOTLIKECLAUSE)
                    {
                        secondParts = new List<QueryToken>();
                        for (int i = 2; i < parts.Count; i++)
                        {
                            var tok=parts[i];
                            if (tok.IsLiteralOrSymbol())
                                secondParts.Add(tok);
                        }
                    }
                    else
                        secondPart = parts[2];
                }

                // An IN or LIKE condition whose tokens held no literal or symbol falls back to the
                // single-value form with a null right side.
                if (secondParts != null)
                {
                    if (secondParts.Count > 0)
                    {
                        currentCondition.SetConditionParts(firstPart, secondParts, opPart);
                    }
                    else
                    {
                        currentCondition.SetConditionParts(firstPart, secondPart, opPart);
                    }
                }
                else
                {
                    currentCondition.SetConditionParts(firstPart, secondPart, opPart);
                }
            }

            if (nextToken != null)
            {
                // The AND or OR that closed the condition becomes its link to the next one.
                currentCondition.NextOperation = FilterCondition.ParseLogicalOperator(nextToken.Symbol);
            }
 
        }

        private void ValidateInnerConditions(List<FilterCondition> qp, ref int level)
        {
        }


        /// <summary>
        /// Read multiline comments and returns true if comment token starts. When Comment is read it will read til EndXX , otherwise will return exit comment
        /// </summary>
        /// <param name="reader">Reader</param>
        /// <returns></returns>
        private bool ReadMultilineCommentTokenSkipIfNeeded(ITokenReader reader)
        {
           
           // Reads one token. A line comment skips the rest of its line and a block start skips to
           // its matching end; anything else is pushed back and false is returned, so the caller's
           // loop stops. End of input also returns false.
           var peekToken = reader.Read();
           
            if (peekToken == null) return false;
           
            if (peekToken.SymbolType == SymbolType.CommentLine)
                return ReadLineCommentTokenUntilReachNewLine(reader, peekToken);

            if (peekToken.SymbolType == SymbolType.CommentStart)
            {
                ReadMultilineCommentTokenSkipUntilEnd(reader);
                return true;
            }
            
            reader.Undo();
            return false;
            
        }

        private static bool ReadLineCommentTokenUntilReachNewLine(ITokenReader reader, QueryToken peekToken)
        {
            int lineNo = peekToken.LineNumber;
            //Its commentLine so we skip all tokens until new line starts
            while (true)
            {
                var next = reader.Read();
                if (next == null) return false;
                if (next.LineNumber > lineNo) break;
            }

            reader.Undo();
            return true;
        }

        /// <summary>
        /// Counts nesting: start, start, end, end takes the depth through 1, 2, 1, 0 and stops
        /// after the outer end. Input that ends first just returns.
        /// </summary>
        private static void ReadMultilineCommentTokenSkipUntilEnd(ITokenReader reader)
        {
            int nested = 1;
            while (true)
            {
                var next = reader.Read();
                
                if (next == null) //No closing found must be syntax error (Anyway return...SQL phase will catch step)
                    return;

                if (next.SymbolType == SymbolType.CommentStart)
                    nested++;
                if (next.SymbolType == SymbolType.CommentEnd)
                    nested --;

                if (nested == 0)
                    break;
            }
        }

        /// <summary>
        /// Translates every remaining token into OData filter text and stores the result in Where,
        /// appending each translation in order with nothing added between them. Literals are
        /// normalised and validated, comparison and logical operators are replaced by their OData
        /// forms, and other tokens are copied.
        /// </summary>
        private void ParseODataFilter(ITokenReader reader)
        {
            var token = ReadTokenWithCommentSkip(reader);

            if (token == null)
                RaiseError(Resources.egtDMLStrErrSELinvalidWhereClause);

            System.Text.StringBuilder builder = new StringBuilder();
            QueryToken nextToken;
            string literal = string.Empty;

            while (token!=null)
            {
                literal = token.Text;

                // String literals lose surrounding single and double quotes and are wrapped in
                // single quotes, so "abc" in double quotes becomes 'abc'.
                if (token.NameEquals(SymbolConstants.STRLIT))
                {
                    string chars = literal;
                    if (chars != null)
                        chars = chars.Trim('\'', '\"');
                    builder.Append('\'').Append(chars).Append('\'');
                }
                else if (token.NameEquals(SymbolConstants.NUMLITERAL) || token.NameEquals(SymbolConstants.DECLITERAL))
                {
                    builder.Append(token.Text);
                    long l;
                    // Only integers above Int32.MaxValue get the numeric suffix: 3000000000 gets
                    // it, 5 stays plain, and decimals are copied as written.
                    if (token.NameEquals(SymbolConstants.NUMLITERAL) && long.TryParse(token.Text, out l) && l > Int32.MaxValue)
                        builder.Append(TextInfo.Literal_Suffix_Numeric);

                }
                else if (token.NameEquals(SymbolConstants.DATELITERAL))
                {
                    //Since there is no date format we need to assume invariant culture only
                    string prefix = TextInfo.Literal_Prefix_DateTime;


                    // Dates are parsed with the invariant culture after the prefix and quotes are
                    // removed, and a bad date raises. Unless the literal ends with the UTC suffix,
                    // the value is converted with ToUniversalTime. Either way it is written in
                    // round-trip format, inside quotes, after the prefix.
                    if (literal != null && literal.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                    {
                        DateTime tmp;
                        if (!DateTime.TryParse(literal.Substring(prefix.Length).Trim('\'', '\"'), DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AssumeLocal, out tmp))
                            RaiseError(Resources.egtSQLUDINvaliDateFormat, token);

                        if(literal.Trim(TextInfo.QteLiteral.ToCharArray()).EndsWith(TextInfo.Literal_Suffix_Utc))
                            builder.Append(prefix).Append('\'').Append(tmp.ToString(TextInfo.Format_RoundTripDateTime)).Append('\'');
                        else
                            builder.Append(prefix).Append('\'').Append(tmp.ToUniversalTime().ToString(TextInfo.Format_RoundTripDateTime)).Append('\'');
                    }
                    else
                        builder.Append(literal);
                }
                else if (token.NameEquals(SymbolConstants.GUDLIT)) //If GUID then Treat it as regular string remove all quotes
                {
                    string chars = literal;

                    // The Guid constructor throws on bad text, and the catch leaves guid null,
                    // which raises the GUID error. A valid value is rewritten from
                    // Guid.ToString().
                    if (chars != null && chars.StartsWith(TextInfo.Literal_Prefix_Guid, StringComparison.OrdinalIgnoreCase))
                    {
                        Guid? guid = null;
                        try
                        {
                            guid = new Guid(chars.Substring(TextInfo.Literal_Prefix_Guid.Length).Trim('\'', '\"'));
                        }
                        catch (Exception)
                        {
                        }

                        if (!guid.HasValue)
                            RaiseError(Resources.egtSQLUDINvaliGUIDFormat, token);

                        builder.Append(TextInfo.Literal_Prefix_Guid).Append('\'').Append(guid.ToString()).Append('\'');
                    }
                    else
                        builder.Append(chars);
                }
                else if (token.TextEquals(SymbolConstants.SOQAND))
                {
                    // Operators match on token text rather than symbol name, and each maps to one
                    // OData keyword.
                    builder.Append(TextInfo.OData_And);
                }
                else if (token.TextEquals(SymbolConstants.SOQOR))
                {
                    builder.Append(TextInfo.OData_Or);
                }
                else if (token.TextEquals(TextInfo.FilterClause_Eq))
                {
                    builder.Append(TextInfo.OData_Eq);
                }
                else if (token.TextEquals(SymbolConstants.SOQNOTEQ1) || token.TextEquals(SymbolConstants.SOQNOTEQ2))
                {
                    builder.Append(TextInfo.OData_Ne);
                }
                else if (token.TextEquals(SymbolConstants.SOQQT))
                {
                    builder.Append(TextInfo.OData_Gt);
                }
                else if (token.TextEquals(SymbolConstants.SOQGEQ))
                {
                    builder.Append(TextInfo.OData_Ge);
                }
                else if (token.TextEquals(SymbolConstants.SOQLT))
                {
                    builder.Append(TextInfo.OData_Lt);
                }
                else if (token.TextEquals(SymbolConstants.SOQLEQ))
                {
                    builder.Append(TextInfo.OData_Le);
                }
                else
                {
                    builder.Append(token.Text);
                }

                nextToken = ReadTokenWithCommentSkip(reader);

                token = nextToken;
            }

            Where = builder.ToString();
        }


    }
}
