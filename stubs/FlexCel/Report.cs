// Stand-in for the report engine of the FlexCel library (FlexCel.Report), which no registry serves.
// Fills a template workbook: a row holding tags <#Table.Column> is a band, written once for each
// row of that table. A band directly followed by the band of a related detail table writes, for
// each master row, the matching detail rows below it. Hands on to XlsFile (ClosedXML).
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using ClosedXML.Excel;
using FlexCel.Core;
using FlexCel.XlsAdapter;

namespace FlexCel.Report
{
    public class GenerateEventArgs : EventArgs
    {
        public GenerateEventArgs(ExcelFile file)
        {
            File = file;
        }

        public ExcelFile File { get; private set; }
    }

    public delegate void GenerateEventHandler(object sender, GenerateEventArgs e);

    public class FlexCelReport : IDisposable
    {
        static readonly Regex Tag = new Regex(@"<#([^.<>]+)\.([^<>]+)>");

        readonly Dictionary<string, DataTable> _tables = new Dictionary<string, DataTable>(StringComparer.OrdinalIgnoreCase);
        readonly List<Relation> _relations = new List<Relation>();

        class Relation
        {
            public string Master, Detail;
            public string[] MasterColumns, DetailColumns;
        }

        /// <summary>
        /// The allowOverwritingFiles argument is ignored in this stub. In FlexCel it decides
        /// whether Run may replace an existing output file.
        /// </summary>
        public FlexCelReport(bool allowOverwritingFiles)
        {
        }

        public event GenerateEventHandler BeforeReadTemplate;
        public event GenerateEventHandler BeforeGenerateWorkbook;

        public void AddTable(string name, DataTable table)
        {
            _tables[name] = table;
        }

        public void AddRelationship(string masterTable, string detailTable, string[] masterKeyFields, string[] detailKeyFields)
        {
            _relations.Add(new Relation { Master = masterTable, Detail = detailTable, MasterColumns = masterKeyFields, DetailColumns = detailKeyFields });
        }

        public void Run(string templateFile, string outFile)
        {
            var xls = new XlsFile(true);
            if (BeforeReadTemplate != null)
                BeforeReadTemplate(this, new GenerateEventArgs(xls));
            xls.Open(templateFile);
            if (BeforeGenerateWorkbook != null)
                BeforeGenerateWorkbook(this, new GenerateEventArgs(xls));

            foreach (IXLWorksheet ws in xls.Workbook.Worksheets)
                FillSheet(ws);

            xls.Save(outFile);
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Here any row holding a tag is a band. FlexCel marks bands with named ranges instead, so
        /// templates that rely on those names fill differently here.
        /// </summary>
        void FillSheet(IXLWorksheet ws)
        {
            IXLRow lastUsed = ws.LastRowUsed();
            int lastRow = lastUsed == null ? 0 : lastUsed.RowNumber();
            int r = 1;
            while (r <= lastRow)
            {
                string table = BandTable(ws, r);
                if (table == null)
                {
                    r++;
                    continue;
                }

                string detail = BandTable(ws, r + 1);
                Relation rel = detail == null ? null : _relations.FirstOrDefault(x =>
                    x.Master.Equals(table, StringComparison.OrdinalIgnoreCase) && x.Detail.Equals(detail, StringComparison.OrdinalIgnoreCase));
                int bandHeight = rel == null ? 1 : 2;

                var output = new List<KeyValuePair<int, DataRow>>();
                foreach (DataRow master in GetTable(table).Rows)
                {
                    output.Add(new KeyValuePair<int, DataRow>(0, master));
                    if (rel != null)
                        foreach (DataRow d in GetTable(detail).Rows)
                            if (rel.MasterColumns.Select((c, i) => Equals(master[c], d[rel.DetailColumns[i]])).All(x => x))
                                output.Add(new KeyValuePair<int, DataRow>(1, d));
                }

                var template = new List<Dictionary<int, string>>();
                for (int i = 0; i < bandHeight; i++)
                    template.Add(ws.Row(r + i).CellsUsed().ToDictionary(c => c.Address.ColumnNumber, c => c.GetString()));

                if (output.Count == 0)
                {
                    ws.Rows(r, r + bandHeight - 1).Delete();
                    lastRow -= bandHeight;
                    continue;
                }

                if (output.Count > bandHeight)
                    ws.Row(r + bandHeight - 1).InsertRowsBelow(output.Count - bandHeight);
                else if (output.Count < bandHeight)
                    ws.Row(r + output.Count).Delete();

                for (int i = 0; i < output.Count; i++)
                    foreach (var cell in template[output[i].Key])
                        Fill(ws.Cell(r + i, cell.Key), cell.Value, output[i].Value);

                r += output.Count;
                lastRow += output.Count - bandHeight;
            }
        }

        DataTable GetTable(string name)
        {
            DataTable table;
            if (!_tables.TryGetValue(name, out table))
                throw new FlexCelException("Table not found in the report: " + name);
            return table;
        }

        static string BandTable(IXLWorksheet ws, int row)
        {
            foreach (IXLCell cell in ws.Row(row).CellsUsed())
            {
                Match m = Tag.Match(cell.GetString());
                if (m.Success)
                    return m.Groups[1].Value.Trim();
            }
            return null;
        }

        /// <summary>
        /// A cell that is a single tag gets the typed value, other text gets the tags replaced.
        /// </summary>
        static void Fill(IXLCell cell, string template, DataRow row)
        {
            Match whole = Tag.Match(template);
            if (whole.Success && whole.Value == template)
            {
                object value = row[whole.Groups[2].Value.Trim()];
                var xls = value == DBNull.Value ? (object)null : value;
                cell.Value = xls == null ? Blank.Value : XLCellValue.FromObject(xls);
                return;
            }
            cell.Value = Tag.Replace(template, m => Convert.ToString(row[m.Groups[2].Value.Trim()]));
        }
    }
}
