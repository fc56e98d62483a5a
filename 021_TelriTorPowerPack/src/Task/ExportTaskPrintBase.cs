using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common.Ssis;
using System.ComponentModel;
using System.Threading.Tasks;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using System.Data.SqlClient;
using System.Linq;
using System.Data.OleDb;
using TelriTor.Common;
using System.Data.Common;
using System.IO;
using TelriTor.PowerPack.Common;
using System.Xml.Serialization;
using TelriTor.Common.Data;

namespace TelriTor.PowerPack.Task
{
    public class ExportTaskPrintBase : ExportTaskBase
    {
        public ExportTaskPrintBase(string task,string className)
            : base(task,className)
        {

        }

        [Category("Settings")]
        [Description("Printer mode to landscape when exporting file. Only applicable to Html. Pdf, Excel files")]
        public bool PrintLandscape
        {
            // Printer settings are held by the shared generator, so reads and writes go straight
            // through without a local copy.
            get { return _gen.PrintLandscape; }
            set { _gen.PrintLandscape = value; }
        }

        [Category("Settings")]
        [Description("Printer paper size (e.g. A4, Letter, Legal). Only applicable to Html. Pdf, Excel files")]
        public PaperSize PrintPaperSize
        {
            get { return _gen.PrintPaperSize; }
            set { _gen.PrintPaperSize = value; }
        }
    }

    public class ExportTaskFileBase : ExportTaskBase
    {
        public ExportTaskFileBase(string task,string className) : base(task,className)
        {
        }

        [Description("Character set for generated output. If you set this property then Encoding property is ignored. If you need to export data with encoding without BOM (preamble) then set this property to blank and use Encoding property (It has option to pick with BOM or without BOM).")]
        [Category("Settings")]
        [TaskProperty()]
        public string CharacterSet
        {
            get { return Gen.CharSet; }
            // CharacterSet and Encoding are set together through SetEncoding. Each setter passes
            // the other setting's current value so it is kept.
            set { Gen.SetEncoding(Gen.EncodingType ,value); }
        }

        [TaskProperty()]
        [Category("Settings")]
        [Description("File encoding Type (e.g. ASCII, UTF8...)")]
        public EncodingType Encoding
        {
            get { return Gen.EncodingType; }
            // Setting the encoding type keeps the current character set. Per the description, a
            // non-blank character set takes priority over this setting.
            set { Gen.SetEncoding(value ,Gen.CharSet); }
        }
    }
}
