using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TelriTor.Common;
using TelriTor.Common.Parser;
using TelriTor.Common.Parser.Query;
using TelriTor.Common.Parser.Query.Engine;
using TelriTor.Common.Xml.Parser;
using Xunit;

namespace TelriTor.Tests.Common
{
    public class ParserTests
    {
        // ---- query text -> tokens (hand-fed, as the grammar's scanner hands them on) ----

        class ListReader : ITokenReader
        {
            readonly List<QueryToken> _tokens;
            int _pos;
            public ListReader(IEnumerable<QueryToken> tokens) { _tokens = tokens.ToList(); }
            public void Undo() { if (_pos > 0) _pos--; }
            public QueryToken Read() => _pos < _tokens.Count ? _tokens[_pos++] : null;
            public QueryToken Read(bool throwIfNotFound) => Read() ?? throw new ParseException("end");
            public QueryToken PickNext() { var t = Read(); if (t != null) Undo(); return t; }
            public QueryToken PickNextExact(string s) { var t = PickNext(); return t != null && t.Symbol.Name == s ? t : null; }
        }

        // Words: keywords by their text, '...' strings, numbers, other words identifiers, the
        // rest operators named by their text. "--" starts a line comment.
        static ListReader Tokens(string sql)
        {
            var keywords = new[] { "SELECT", "TOP", "FROM", "WHERE", "AS", "ORDER", "BY", "LIMIT", "WITH", "ASC", "DESC", "AND", "OR" };
            var list = new List<QueryToken>();
            int line = 1;
            foreach (var row in sql.Split('\n'))
            {
                foreach (var w in row.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string name; var type = SymbolType.Terminal;
                    if (w == "--") { name = "--"; type = SymbolType.CommentLine; }
                    else if (keywords.Contains(w.ToUpperInvariant())) name = w.ToUpperInvariant();
                    else if (w.StartsWith("'")) name = ParserConsts.StringLiteral;
                    else if (char.IsDigit(w[0])) name = ParserConsts.IntegerLiteral;
                    else if (char.IsLetter(w[0]) || w[0] == '[') name = ParserConsts.IdToken;
                    else name = w;
                    list.Add(new QueryToken(new Symbol(0, name, type)) { Text = w, LineNumber = line });
                }
                line++;
            }
            return new ListReader(list);
        }

        static SelectQuery Parse(string sql, ParserType type = ParserType.SQL)
        {
            var q = new SelectQuery(type);
            q.Parse(Tokens(sql));
            return q;
        }

        [Fact]
        public void Select_ReadsTopColumnsAliasAndTable()
        {
            var q = Parse("SELECT TOP 5 a , b AS x FROM [t] tt");

            Assert.Equal(5, q.TopRows);
            Assert.Equal(new[] { "a", "b" }, q.Columns);
            Assert.Equal("x", q.SelectColumns[1].ColumnAlias);
            Assert.Equal("t", q.Table);
            Assert.Equal("tt", q.TableAlias);
        }

        [Fact]
        public void Select_WhereBuildsConditionTree()
        {
            var q = Parse("SELECT * FROM t WHERE a = 1 AND ( b > 2 OR c = 'x' )", ParserType.MongoDBSQL);

            Assert.Null(q.Columns);
            var c = q.FilterConditions;
            Assert.Equal(2, c.Count);
            Assert.Equal(OperatorType.Equal, c[0].Operator);
            Assert.Equal(LogicalOperatorType.And, c[0].NextOperation);
            Assert.Equal("a", c[0].GetAttrName());
            Assert.Equal(1.0, c[0].GetValue().Value);
            Assert.Equal(OperatorType.GreaterThan, c[1].InnerConditions[0].Operator);
            Assert.Equal(LogicalOperatorType.Or, c[1].InnerConditions[0].NextOperation);
            Assert.Equal("x", c[1].InnerConditions[1].GetValue().Value);
        }

        [Fact]
        public void Select_WhereIdKeywordOnValueSideIsTheValue()
        {
            QueryToken Tok(string name, string text) => new QueryToken(new Symbol(0, name, SymbolType.Terminal)) { Text = text };
            var c = new FilterCondition(Tok(ParserConsts.IdToken, "a"), Tok("ID", "ID"), Tok("=", "="));
            Assert.Equal("ID", c.GetValue().Text);
        }

        [Fact]
        public void Select_WhereEmptyStringLiteralLosesItsQuotes()
        {
            var q = Parse("SELECT * FROM t WHERE a = ''", ParserType.MongoDBSQL);
            Assert.Equal("", q.FilterConditions[0].GetValue().Value);
        }

        [Fact]
        public void Select_OrderByAndLimit()
        {
            var q = Parse("SELECT * FROM t ORDER BY a DESC , b LIMIT 10", ParserType.MongoDBSQL);

            Assert.Equal(10, q.TopRows);
            Assert.True(q.OrderByColumns[0].Descending);
            Assert.False(q.OrderByColumns[1].Descending);
            Assert.Equal(" a DESC , b ASC ", q.GetOrderByClause());
        }

        [Fact]
        public void Select_WithOptionsAreNamedUpperCase()
        {
            var q = Parse("SELECT * FROM t WITH ( scan , Limit = 1000 )", ParserType.AmazonDynamoDBSQL);

            Assert.Equal(new[] { "SCAN", "LIMIT" }, q.QueryOptions.Keys);
            Assert.Null(q.QueryOptions["SCAN"].Value);
            Assert.Equal("1000", q.QueryOptions["LIMIT"].Value);
        }

        [Fact]
        public void Select_SkipsLeadingLineComment()
        {
            Assert.Equal("t", Parse("-- note SELECT\nSELECT a FROM t").Table);
        }

        [Theory]
        [InlineData("FROM t")]
        [InlineData("SELECT a FROM")]
        [InlineData("SELECT a FROM t GROUP x")]
        public void Select_RejectsInvalidQuery(string sql)
        {
            Assert.ThrowsAny<Exception>(() => Parse(sql));
        }

        // ---- grammar tables -> scanner -> tokens ----

        // Tables for a tiny language: identifiers of a-z, spaces and commas.
        static string WriteGrammar()
        {
            string path = Path.GetTempFileName();
            using (var w = new BinaryWriter(File.Create(path)))
            {
                void Str(string s) { foreach (char ch in s) w.Write((ushort)ch); w.Write((ushort)0); }
                void Rec(params object[] e)
                {
                    w.Write((byte)'M'); w.Write((ushort)e.Length);
                    foreach (var v in e)
                    {
                        if (v == null) w.Write((byte)'E');
                        else if (v is string s) { w.Write((byte)'S'); Str(s); }
                        else if (v is bool b) { w.Write((byte)'B'); w.Write((byte)(b ? 1 : 0)); }
                        else if (v is char c) { w.Write((byte)'b'); w.Write((byte)c); }
                        else { w.Write((byte)'I'); w.Write((ushort)(int)v); }
                    }
                }
                Str("GOLD Parser Tables/v1.0");
                Rec('P', "tiny", "1", "me", "test", false, 0);
                Rec('T', 5, 3, 0, 4, 1);
                Rec('C', 0, "abcdefghijklmnopqrstuvwxyz");
                Rec('C', 1, " \n");
                Rec('C', 2, ",");
                Rec('S', 0, "EOF", 3);
                Rec('S', 1, "Error", 7);
                Rec('S', 2, "Whitespace", 2);
                Rec('S', 3, "Id", 1);
                Rec('S', 4, ",", 1);
                Rec('I', 0, 0);
                Rec('D', 0, false, 0, null, 0, 1, null, 1, 2, null, 2, 3, null);
                Rec('D', 1, true, 3, null, 0, 1, null);
                Rec('D', 2, true, 2, null, 1, 2, null);
                Rec('D', 3, true, 4, null);
                Rec('L', 0, null);
            }
            return path;
        }

        [Fact]
        public void TokenReader_SplitsLongestTokensWithPositions()
        {
            string grammar = WriteGrammar();
            var r = TokenReaderFactory.CreateTokenReader("ab, c\nd", grammar);

            var tokens = new List<QueryToken>();
            for (var t = r.Read(); t != null; t = r.Read()) tokens.Add(t);

            Assert.Equal(new[] { "ab", ",", "c", "d" }, tokens.Select(t => t.Text));
            Assert.Equal(new[] { "Id", ",", "Id", "Id" }, tokens.Select(t => t.Name));
            Assert.Equal(new[] { 1, 3, 5, 1 }, tokens.Select(t => t.LinePosition));
            Assert.Equal(2, tokens[3].LineNumber);
        }

        [Fact]
        public void TokenReader_UnknownCharacterThrowsWithPosition()
        {
            var ex = Assert.Throws<ParseException>(() => TokenReaderFactory.CreateTokenReader("ab\nc#", WriteGrammar()));
            Assert.Equal(2, ex.LineNumber);
            Assert.Equal(2, ex.LinePosition);
        }

        // ---- QuerySpecs ----

        [Theory]
        [InlineData("select * from t", true)]
        [InlineData("SELECT\ta from t", true)]
        [InlineData("with x as (select case when 1=1 then 1 end c from t)", true)]
        [InlineData("Customers", false)]
        [InlineData(null, false)]
        public void QuerySpecs_TellsQueryFromTableName(string text, bool isQuery)
        {
            var s = new QuerySpecs(text);
            Assert.Equal(isQuery, s.IsQuery);
            Assert.Equal(isQuery ? null : text ?? "", s.TableName);
        }

        [Theory]
        [InlineData(5, 0, 0, 5)]     // no batch size: MaxRows
        [InlineData(100, 0, 10, 10)]
        [InlineData(100, 95, 10, 5)] // the last batch is what is left
        [InlineData(0, 0, 50, 50)]   // no row limit: the batch size
        public void QuerySpecs_AdjustedBatchSize(long maxRows, long processed, int batch, int expected)
        {
            var s = new QuerySpecs("t") { MaxRows = maxRows, ProcessedRows = processed, BatchSize = batch };
            Assert.Equal(expected, s.GetAdjustedBatchSize());
        }

        [Theory]
        [InlineData(0, 1000, false)]
        [InlineData(10, 9, false)]
        [InlineData(10, 10, true)]
        public void QuerySpecs_MaxRowLimit(long maxRows, long processed, bool reached)
        {
            Assert.Equal(reached, new QuerySpecs("t") { MaxRows = maxRows, ProcessedRows = processed }.ReachedMaxRowLimit());
        }

        [Fact]
        public void QuerySpecs_JoinColumnsFromCsv()
        {
            var s = new QuerySpecs("t");
            s.SetJoinColumnsFromCsv("a,,b");
            Assert.Equal(new[] { "a", "b" }, s.JoinColumns.Select(j => j.LeftColumn));
            Assert.Equal("b", s.JoinColumns[1].RightColumn);
        }

        // ---- row filters ----

        class Row : IPropertyValueProvider
        {
            readonly Dictionary<string, object> _v;
            public Row(Dictionary<string, object> v) { _v = v; }
            public object GetValue(string name) => _v.TryGetValue(name, out var o) ? o : null;
        }

        [Theory]
        [InlineData("[Age] > 30", 31, "x", true)]
        [InlineData("[Age] > 30", 30, "x", false)]
        [InlineData("Age between 10#20", 15, "x", true)]
        [InlineData("Age between 10#20", 25, "x", false)]
        [InlineData("Name = 'BOB'", 1, "bob", true)]
        [InlineData("Name = 'ann' OR Name = 'bob';Age >= 18", 20, "bob", true)]
        [InlineData("Name = 'ann' OR Name = 'bob';Age >= 18", 17, "bob", false)]
        [InlineData("Name = 'ann' OR Name = 'bob'", 20, "joe", false)]
        [InlineData("Name in ('ann','bob')", 1, "Ann", true)]
        [InlineData("Name not in ('ann','bob')", 1, "ann", false)]
        [InlineData("Name not in ('ann','bob')", 1, "joe", true)]
        [InlineData("Name startswith 'jo'", 1, "john", true)]
        [InlineData("Name startswith 'jo'", 1, "ajo", false)]
        [InlineData("Name endswith 'hn'", 1, "john", true)]
        [InlineData("Name not like 'oh'", 1, "john", false)]
        [InlineData("Name like 'oh'", 1, "john", true)]
        [InlineData("Name contains 'oh'", 1, "ann", false)]
        [InlineData("Name regx2 '^j.*n$'", 1, "john", true)]
        [InlineData("Name not regx2 '^j'", 1, "john", false)]
        [InlineData("Name = null", 1, null, true)]
        [InlineData("Age in (1, 2, 3)", 2, "x", true)]
        [InlineData("Name <> 'bob'", 1, "joe", true)]
        public void RowFilter_ParseAndEvaluate(string filter, int age, string name, bool expected)
        {
            var row = new Row(new Dictionary<string, object> { { "Age", age }, { "Name", name } });
            Assert.Equal(expected, RowFilterEvaluator.Evaluate(RowFilterParser.Parse(filter), row));
        }

        [Theory]
        [InlineData("Name not startswith 'x'")]
        [InlineData("just text")]
        [InlineData("Name in Other")]
        public void RowFilter_RejectsUnsupported(string filter)
        {
            Assert.ThrowsAny<Exception>(() => RowFilterParser.Parse(filter));
        }

        // ---- edition limits ----

        [Fact]
        public void FreeLimit_CapsRowsFilesAndThreads()
        {
            var l = new FreeLimit();
            l.CheckMaxRowCountLimit(9999);
            Assert.Throws<CountLimitException>(() => l.CheckMaxRowCountLimit(10000));
            l.CheckMaxFileCountLimit(10);
            Assert.Throws<CountLimitException>(() => l.CheckMaxFileCountLimit(11));
            Assert.Equal(1, l.GetMaxThreads(8));
        }

        // ---- xml parser setting ----

        static XmlParserSetting XmlSetting(bool required)
        {
            var s = new XmlParserSetting { Path = "/r" };
            s.AddMapping(new XmlParserMapping { Path = "i/@id", Target = "a" });
            s.AddMapping(new XmlParserMapping { Path = "missing", Target = "b", Required = required });
            s.AssignSource(ValueAccessMode.Direct, "<r><i id='7'>x</i></r>");
            return s;
        }

        [Fact]
        public void XmlParser_MapsXPathValuesAndRequiredMissingThrows()
        {
            var s = XmlSetting(false);
            s.Parse();
            Assert.Equal("7", s.Mappings[0].GetValue());
            Assert.Equal("", s.Mappings[1].GetValue());
            Assert.ThrowsAny<Exception>(() => XmlSetting(true).Parse());
        }
    }
}
