using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Xml;
using TelriTor.Common.Data.MapFile;

namespace TelriTor.Common.Data
{
    /// <summary>
    /// Text writer of CSV rows: an optional header row of column names, then one line per row
    /// with the values (already formatted by DataExportHelper) joined by the column delimiter.
    /// Document and row headers and footers are written around them when enabled.
    /// </summary>
    internal class CsvWriter : ExcelWriter, IDataWriter
    {
        public CsvWriter(string path, CsvGenArgs arg) : base(path, arg)
        {
        }

        /// <summary>
        /// Writes s and counts its bytes in the output encoding.
        /// </summary>
        protected void WriteText(string s)
        {
            if (string.IsNullOrEmpty(s)) return;
            writer.Write(s);
            BytesWritten += (_arg.Encoding ?? Encoding.UTF8).GetByteCount(s);
        }

        /// <summary>
        /// Turns the escape marks that DataExportHelper puts in values (see
        /// CsvGenArgs.UpdateFields) into backslash escapes: \\, \", \n and \r.
        /// </summary>
        protected string Unescape(string s)
        {
            if (string.IsNullOrEmpty(s)) return s;
            if (!string.IsNullOrEmpty(_arg.SlashEscapeSeq)) s = s.Replace(_arg.SlashEscapeSeq, @"\\");
            if (!string.IsNullOrEmpty(_arg.QuotecharEscapeSeq)) s = s.Replace(_arg.QuotecharEscapeSeq, "\\\"");
            if (!string.IsNullOrEmpty(_arg.LfEscapeSeq)) s = s.Replace(_arg.LfEscapeSeq, @"\n");
            if (!string.IsNullOrEmpty(_arg.CrEscapeSeq)) s = s.Replace(_arg.CrEscapeSeq, @"\r");
            return s;
        }

        protected void WriteDocumentHeader()
        {
            if (_arg.UseDocLevelHeaderFooter && !SkipHeaderForAppend)
                WriteText(_arg.DocumentHeader);
        }

        protected void WriteDocumentFooter()
        {
            if (_arg.UseDocLevelHeaderFooter)
                WriteText(_arg.DocumentFooter);
        }

        public virtual void WriteHeader(string[] columns)
        {
            WriteDocumentHeader();
            if (!_arg.FirstRowHasColumnNames || SkipHeaderForAppend || columns == null)
                return;

            string[] names = (string[])columns.Clone();
            if (_arg.QuotesAroundValue)
            {
                for (int i = 0; i < names.Length; i++)
                    names[i] = "\"" + names[i] + "\"";
            }
            WriteText(string.Join(_arg.ColumndelimiterCompiled, names) + _arg.RowdelimiterCompiled);
        }

        public virtual void WriteRow(string[] columns, string[] values, object[] rawvalues)
        {
            if (_arg.UseRowLevelHeaderFooter) WriteText(_arg.RowHeaderCurrent);
            WriteText(Unescape(string.Join(_arg.ColumndelimiterCompiled, values)) + _arg.RowdelimiterCompiled);
            if (_arg.UseRowLevelHeaderFooter) WriteText(_arg.RowFooterCurrent);
        }

        public virtual void WriteFooter()
        {
            WriteDocumentFooter();
        }

        public void Write(string data)
        {
            WriteText(data);
        }

        public void CloseWriter()
        {
            Close();
        }
    }

    /// <summary>
    /// Text writer of JSON rows in the layout of CsvGenArgs.JsonOutputFormat, e.g. Default gives
    /// [{"id":1,"name":"AA"},{"id":2,"name":"BB"}]. Values come already formatted as JSON
    /// (strings quoted, null as null) from DataExportHelper. With a map, each row is shaped by
    /// the map's column maps instead (see WriteMapDocument); XmlFileWriter shapes its rows by the
    /// same walk through the Member, Members, Items, Text and Quoted overrides.
    /// </summary>
    internal class JsonFileWriter : CsvWriter
    {
        private int _rows;

        public JsonFileWriter(string path, CsvGenArgs arg) : base(path, arg)
        {
        }

        private bool IsWrapped
        {
            get
            {
                var f = _arg.JsonOutputFormat;
                return f == JsonOutputFormat.Default || f == JsonOutputFormat.Array2D || f == JsonOutputFormat.Array2DWithHeader;
            }
        }

        private static string JsonArray(string[] items)
        {
            return "[" + string.Join(",", items) + "]";
        }

        public override void WriteHeader(string[] columns)
        {
            _rows = 0; // a cached writer starts each document anew
            WriteDocumentHeader();
            if (IsWrapped) WriteText("[");

            var f = _arg.JsonOutputFormat;
            if ((f == JsonOutputFormat.Array2DWithHeader || f == JsonOutputFormat.ArrayLinesWithHeader) && columns != null)
            {
                string[] names = new string[columns.Length];
                for (int i = 0; i < names.Length; i++)
                    names[i] = "\"" + DataExportHelper.GetJsonEscapedString(columns[i]) + "\"";
                WriteText(JsonArray(names));
                if (f == JsonOutputFormat.ArrayLinesWithHeader) WriteText(Environment.NewLine);
                _rows++;
            }
        }

        public override void WriteRow(string[] columns, string[] values, object[] rawvalues)
        {
            var f = _arg.JsonOutputFormat;
            string doc;
            MapInfo map = _arg.MapInfo;
            if (map != null && map.ColumnMaps.Count > 0)
            {
                doc = MapDocument(map, columns, rawvalues);
            }
            else if (f == JsonOutputFormat.Default || f == JsonOutputFormat.Multicontent)
            {
                var sb = new StringBuilder("{");
                for (int i = 0; i < values.Length; i++)
                {
                    if (_arg.DoNotOutputNullProperty && (rawvalues[i] == null || rawvalues[i] is DBNull)) continue;
                    if (sb.Length > 1) sb.Append(',');
                    sb.Append('"').Append(DataExportHelper.GetJsonEscapedString(columns[i])).Append("\":").Append(values[i]);
                }
                doc = sb.Append('}').ToString();
            }
            else
            {
                doc = JsonArray(values);
            }

            if (_arg.UseRowLevelHeaderFooter) WriteText(_arg.RowHeaderCurrent);
            if (IsWrapped && _rows > 0) WriteText(",");
            WriteText(Unescape(doc));
            if (!IsWrapped && !_arg.DoNotAddMultiContentSeparator) WriteText(Environment.NewLine);
            if (_arg.UseRowLevelHeaderFooter) WriteText(_arg.RowFooterCurrent);
            _rows++;
        }

        public override void WriteFooter()
        {
            if (IsWrapped) WriteText("]");
            WriteDocumentFooter();
        }

        protected virtual string Member(string name, string v) { return Quoted(name) + ":" + v; }
        protected virtual string Members(IEnumerable<string> parts) { return "{" + string.Join(",", parts) + "}"; }
        protected virtual string Items(ColumnMapInfo cm, List<string> items) { return "[" + string.Join(",", items) + "]"; }
        protected virtual string Text(object val, ColumnMapInfo cm) { return DataExportHelper.GetEscapedValue(_arg, val, cm); }
        protected virtual string Quoted(string s) { return "\"" + DataExportHelper.GetJsonEscapedString(s) + "\""; }

        protected string MapDocument(MapInfo map, string[] columns, object[] rawvalues)
        {
            return WriteMapDocument(map.ColumnMaps, name =>
            {
                int i = Array.FindIndex(columns, c => string.Equals(c, name, StringComparison.OrdinalIgnoreCase));
                return i < 0 ? null : rawvalues[i];
            }, map.MainDataset);
        }

        /// <summary>
        /// One JSON object per column map list: a bound map gives "OutputAs": value of its source
        /// column, a static map its Value, a map with children a nested object, "*" every column
        /// of the row. DocArray and ValueArray maps read the rows of their source dataset that
        /// the relation joins to the current row (at most Limit rows) and give an array of
        /// objects or of values. Hidden maps are left out; HideName writes the value alone.
        /// </summary>
        private string WriteMapDocument(List<ColumnMapInfo> maps, Func<string, object> get, DatasetInfo ds)
        {
            var parts = new List<string>();
            foreach (var cm in maps)
            {
                if (cm.Hidden) continue;
                string v = MapValue(cm, get, ds);
                if (v == null || (v == "null" && _arg.DoNotOutputNullProperty)) continue;
                parts.Add(cm.HideName || string.IsNullOrEmpty(cm.OutputAs) ? v : Member(cm.OutputAs, v));
            }
            return Members(parts);
        }

        private string RowDocument(DataRow row)
        {
            return Members(row.Table.Columns.Cast<DataColumn>().Select(c => Member(c.ColumnName, Text(row[c], null))));
        }

        private string MapValue(ColumnMapInfo cm, Func<string, object> get, DatasetInfo ds)
        {
            string v;
            if (cm.MapType == MapType.DocArray || cm.MapType == MapType.ValueArray)
            {
                var items = new List<string>();
                foreach (DataRow row in ChildRows(cm, get))
                {
                    if (cm.MapType == MapType.ValueArray)
                        items.Add(Text(row[cm.SourceColumn], cm));
                    else if (cm.IncludeAll || cm.ColumnMaps.Count == 0)
                        items.Add(RowDocument(row));
                    else
                        items.Add(WriteMapDocument(cm.ColumnMaps, name => row.Table.Columns.Contains(name) ? row[name] : null, cm.SourceDataset));
                }
                if (items.Count == 0 && _arg.DoNotOutputEmptyArrayProperty) return null;
                return Items(cm, items);
            }

            if (cm.ColumnMaps.Count > 0)
                v = WriteMapDocument(cm.ColumnMaps, get, ds);
            else if (cm.IsBound)
                v = Text(get(cm.SourceColumn), cm);
            else if (cm.DataType == MappingDatatype.Null)
                v = Text(null, cm);
            else if (cm.Value == null)
                return null;
            else if (cm.Fragment || cm.DataType == MappingDatatype.Number || cm.DataType == MappingDatatype.Bool)
                v = cm.Value;
            else
                v = Quoted(cm.Value);

            return cm.TreatAsArray ? Items(cm, new List<string> { v }) : v;
        }

        /// <summary>
        /// Rows of the map's source dataset whose child join columns equal the parent join
        /// columns of the current row; every row when there is no relation.
        /// </summary>
        private IEnumerable<DataRow> ChildRows(ColumnMapInfo cm, Func<string, object> get)
        {
            DatasetInfo child = cm.SourceDataset;
            if (child == null) yield break;
            RelationshipInfo rel = cm.Relation ?? cm.LoadRelationshipInfo(null, false, null, _arg.MapInfo);

            DataTable table = child.AdonetDataTable;
            if (table == null && child.AdonetCommand != null)
            {
                foreach (var key in rel != null ? rel.JoinKeys : new List<JoinKey>())
                    ((IDataParameter)child.AdonetCommand.Parameters[key.ChildColumn]).Value = get(key.ParentColumn) ?? DBNull.Value;
                using (IDataReader rdr = child.AdonetCommand.ExecuteReader())
                    table = DataHelper.ConvertDataReaderToDataTable(rdr);
            }
            if (table == null) yield break;

            int count = 0;
            foreach (DataRow row in table.Rows)
            {
                if (rel != null && child.AdonetDataTable != null
                    && !rel.JoinKeys.All(k => string.Equals(Convert.ToString(row[k.ChildColumn]), Convert.ToString(get(k.ParentColumn)))))
                    continue;
                if (cm.Limit > 0 && count >= cm.Limit) yield break;
                count++;
                yield return row;
            }
        }
    }

    /// <summary>
    /// Text writer of XML rows: &lt;root&gt;&lt;row&gt;&lt;col&gt;value&lt;/col&gt;...&lt;/row&gt;...&lt;/root&gt;, with
    /// the values as attributes when XmlOutputAsAttribute is set. The root element (from the map
    /// or XmlRootElement) and the row element (XmlRowElement) default to "root" and "row". With a
    /// map, each row holds the elements of the map's column maps, walked as JsonFileWriter does:
    /// an element per map named by OutputAs, nested maps nested, array items in row elements.
    /// </summary>
    internal class XmlFileWriter : JsonFileWriter
    {
        private const string DefaultRoot = "root";
        private const string DefaultRow = "row";

        public XmlFileWriter(string path, CsvGenArgs arg) : base(path, arg)
        {
        }

        private string RootName
        {
            get { return string.IsNullOrEmpty(_arg.XmlRootElement) ? DefaultRoot : _arg.XmlRootElement; }
        }

        private string Prefixed(string name)
        {
            return string.IsNullOrEmpty(_arg.XmlPrefix) ? name : _arg.XmlPrefix + ":" + name;
        }

        private static string Encode(string s, bool attribute)
        {
            if (s == null) return string.Empty;
            s = s.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
            return attribute ? s.Replace("\"", "&quot;") : s;
        }

        protected override string Member(string name, string v)
        {
            string n = Prefixed(XmlConvert.EncodeLocalName(name));
            return "<" + n + ">" + v + "</" + n + ">";
        }

        protected override string Members(IEnumerable<string> parts) { return string.Concat(parts); }
        protected override string Items(ColumnMapInfo cm, List<string> items)
        {
            string row = cm.DefaultRowElementNameIfNotSet;
            return string.Concat(items.Select(i => string.IsNullOrEmpty(row) ? i : Member(row, i)));
        }

        protected override string Text(object val, ColumnMapInfo cm)
        {
            return _arg.DoNotOutputNullProperty && (val == null || val is DBNull) ? null : Encode(base.Text(val, cm), false);
        }

        protected override string Quoted(string s) { return Encode(s, false); }

        public override void WriteHeader(string[] columns)
        {
            if (!_arg.DoNotOutputXmlDeclaration && !SkipHeaderForAppend)
            {
                string encoding = (_arg.Encoding ?? Encoding.UTF8).WebName;
                string standalone = string.IsNullOrEmpty(_arg.XmlStandalone) ? "" : " standalone=\"" + _arg.XmlStandalone.ToLowerInvariant() + "\"";
                WriteText("<?xml version=\"1.0\" encoding=\"" + encoding + "\"" + standalone + "?>" + Environment.NewLine);
            }
            WriteDocumentHeader();

            string ns = string.Empty;
            if (!string.IsNullOrEmpty(_arg.XmlNameSpaces))
                ns = " " + _arg.XmlNameSpaces.Trim();
            WriteText("<" + Prefixed(RootName) + ns + ">");
        }

        public override void WriteRow(string[] columns, string[] values, object[] rawvalues)
        {
            WriteRow(columns, values, rawvalues, false);
        }

        /// <summary>
        /// isSingleTableOrViewMode writes the columns straight under the root, without a row
        /// element.
        /// </summary>
        public void WriteRow(string[] columns, string[] values, object[] rawvalues, bool isSingleTableOrViewMode)
        {
            string row = Prefixed(string.IsNullOrEmpty(_arg.XmlRowElement) ? DefaultRow : _arg.XmlRowElement);
            var sb = new StringBuilder();
            MapInfo map = _arg.MapInfo;
            if (map != null && map.ColumnMaps.Count > 0)
            {
                string doc = MapDocument(map, columns, rawvalues);
                sb.Append(isSingleTableOrViewMode ? doc : "<" + row + ">" + doc + "</" + row + ">");
            }
            else if (_arg.XmlOutputAsAttribute)
            {
                sb.Append('<').Append(row);
                for (int i = 0; i < values.Length; i++)
                {
                    if (_arg.DoNotOutputNullProperty && (rawvalues[i] == null || rawvalues[i] is DBNull)) continue;
                    sb.Append(' ').Append(XmlConvert.EncodeLocalName(columns[i])).Append("=\"").Append(Encode(values[i], true)).Append('"');
                }
                sb.Append("/>");
            }
            else
            {
                if (!isSingleTableOrViewMode) sb.Append('<').Append(row).Append('>');
                for (int i = 0; i < values.Length; i++)
                {
                    if (_arg.DoNotOutputNullProperty && (rawvalues[i] == null || rawvalues[i] is DBNull)) continue;
                    sb.Append(Member(columns[i], Encode(values[i], false)));
                }
                if (!isSingleTableOrViewMode) sb.Append("</").Append(row).Append('>');
            }

            if (_arg.UseRowLevelHeaderFooter) WriteText(_arg.RowHeaderCurrent);
            WriteText(sb.ToString());
            if (_arg.UseRowLevelHeaderFooter) WriteText(_arg.RowFooterCurrent);
        }

        public override void WriteFooter()
        {
            WriteText("</" + Prefixed(RootName) + ">");
            WriteDocumentFooter();
        }
    }
}
