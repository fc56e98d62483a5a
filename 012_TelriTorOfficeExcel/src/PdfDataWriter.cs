/*
 * Configures the inherited Excel writer for PDF by passing path and arguments to its base
 * constructor, then setting SaveAsFormat to Pdf.
 */
using System;
using System.Data.Common;
using TelriTor.Common.Data;

namespace TelriTor.Office.Excel
{
    public class PdfDataWriter : ExcelDataWriter
    {
        public PdfDataWriter(String path, CsvGenArgs arg) : base(path, arg) { SaveAsFormat = SaveFormat.Pdf; }
    }
}
