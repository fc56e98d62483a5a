// Stand-in for the HTML and PDF exports of the FlexCel library (FlexCel.Render, FlexCel.Pdf), which
// no registry serves. Both write the used range of the active sheet as a table of the cells' shown
// text: HTML directly, PDF through PdfPig (standard Helvetica font).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using ClosedXML.Excel;
using FlexCel.Pdf;
using FlexCel.XlsAdapter;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;

namespace FlexCel.Render
{
    public abstract class FlexCelExportBase : IDisposable
    {
        protected readonly XlsFile Workbook;

        protected FlexCelExportBase(XlsFile workbook)
        {
            Workbook = workbook;
        }

        public bool AllowOverwritingFiles { get; set; }

        protected void CheckTarget(string fileName)
        {
            if (File.Exists(fileName) && !AllowOverwritingFiles)
                throw new IOException("File already exists: " + fileName);
        }

        /// <summary>
        /// Shown text of every cell of the used range of the active sheet, row by row.
        /// </summary>
        protected List<string[]> GetRows()
        {
            IXLWorksheet ws = Workbook.ActiveWorksheet;
            int rows = Workbook.RowCount, cols = Workbook.ColCount;
            var list = new List<string[]>();
            for (int r = 1; r <= rows; r++)
            {
                var line = new string[cols];
                for (int c = 1; c <= cols; c++)
                    line[c - 1] = ws.Cell(r, c).GetFormattedString();
                list.Add(line);
            }
            return list;
        }

        public void Dispose()
        {
        }
    }

    public class FlexCelHtmlExport : FlexCelExportBase
    {
        public FlexCelHtmlExport(XlsFile workbook) : base(workbook)
        {
        }

        /// <summary>
        /// The exportAllSheets and cssFileName arguments are ignored in this stub, which writes the
        /// active sheet only. In FlexCel, exportAllSheets set to true exports every sheet.
        /// </summary>
        public void Export(string fileName, bool exportAllSheets, string cssFileName)
        {
            CheckTarget(fileName);
            var sb = new StringBuilder();
            sb.AppendLine("<!DOCTYPE html>");
            sb.AppendLine("<html><head><meta charset=\"utf-8\"><title>" + WebUtility.HtmlEncode(Workbook.SheetName) + "</title></head><body>");
            sb.AppendLine("<table border=\"1\">");
            foreach (string[] row in GetRows())
            {
                sb.Append("<tr>");
                foreach (string cell in row)
                    sb.Append("<td>").Append(WebUtility.HtmlEncode(cell)).Append("</td>");
                sb.AppendLine("</tr>");
            }
            sb.AppendLine("</table></body></html>");
            File.WriteAllText(fileName, sb.ToString(), Encoding.UTF8);
        }
    }

    public class FlexCelPdfExport : FlexCelExportBase
    {
        public FlexCelPdfExport(XlsFile workbook) : base(workbook)
        {
        }

        /// <summary>
        /// Setting Compress has no effect in this stub. In FlexCel it compresses the streams of the
        /// PDF.
        /// </summary>
        public bool Compress { get; set; }

        public void Export(string fileName, bool exportAllSheets)
        {
            CheckTarget(fileName);
            File.WriteAllBytes(fileName, PdfTableWriter.Write(GetRows()));
        }
    }
}

namespace FlexCel.Pdf
{
    /// <summary>
    /// Lays rows of text out as a table on A4 pages; columns that do not fit the width go on further
    /// pages.
    /// </summary>
    internal static class PdfTableWriter
    {
        const double Margin = 36, FontSize = 8, RowHeight = 11, CharWidth = 4.6, MaxColWidth = 160;

        public static byte[] Write(List<string[]> rows)
        {
            var builder = new PdfDocumentBuilder();
            var font = builder.AddStandard14Font(Standard14Font.Helvetica);
            double pageWidth = 595, pageHeight = 842;

            int cols = rows.Count > 0 ? rows[0].Length : 0;
            var widths = new double[cols];
            foreach (string[] row in rows)
                for (int c = 0; c < cols; c++)
                    widths[c] = Math.Min(MaxColWidth, Math.Max(widths[c], (row[c].Length + 2) * CharWidth));

            int first = 0;
            do
            {
                int last = first;
                double used = widths.Length > 0 ? widths[first] : 0;
                while (last + 1 < cols && used + widths[last + 1] <= pageWidth - 2 * Margin)
                    used += widths[++last];

                PdfPageBuilder page = builder.AddPage(PageSize.A4);
                double y = pageHeight - Margin;
                foreach (string[] row in rows)
                {
                    if (y < Margin)
                    {
                        page = builder.AddPage(PageSize.A4);
                        y = pageHeight - Margin;
                    }
                    double x = Margin;
                    for (int c = first; c <= last && c < cols; c++)
                    {
                        string text = Fit(row[c], widths[c]);
                        if (text.Length > 0)
                            page.AddText(text, FontSize, new PdfPoint(x, y), font);
                        x += widths[c];
                    }
                    y -= RowHeight;
                }
                first = last + 1;
            } while (first < cols);

            return builder.Build();
        }

        /// <summary>
        /// Keeps what the Helvetica encoding can show and what fits in the column.
        /// </summary>
        static string Fit(string text, double width)
        {
            var sb = new StringBuilder();
            foreach (char ch in text)
                sb.Append(ch >= 32 && ch < 127 ? ch : '?');
            int max = (int)(width / CharWidth) - 1;
            return sb.Length > max ? sb.ToString(0, Math.Max(0, max)) : sb.ToString();
        }
    }
}
