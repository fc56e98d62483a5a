/*
 * Configures the inherited Excel writer for HTML by passing path and arguments to its base
 * constructor, then setting SaveAsFormat to Html.
 */
using System;
using System.Data.Common;
using TelriTor.Common.Data;

namespace TelriTor.Office.Excel
{
    public class HtmlDataWriter : ExcelDataWriter
    {
        public HtmlDataWriter(String path, CsvGenArgs arg) : base(path, arg) { SaveAsFormat = SaveFormat.Html; }
    }
}
