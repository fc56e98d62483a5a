/*
 * Supplies the designer editor for the CSV parser component by reusing the JSON source editor base
 * class with the CSV format, so all editing behavior comes from that base.
 */
using Microsoft.DataTransformationServices.Controls;
using Microsoft.SqlServer.Dts.Pipeline.Design;
using System.Windows.Forms;

using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Pipeline.VSHelper;
using Microsoft.SqlServer.Dts.Design;

//2012 UI Initialization using SSIS interface
//http://code.msdn.microsoft.com/windowsdesktop/Building-a-Pipeline-03b00f7f
//http://msdn.microsoft.com/en-us/library/ms130721.aspx
namespace TelriTor.PowerPack.Transform.CsvParserTransform
{
    //http://msdn.microsoft.com/en-us/library/microsoft.sqlserver.dts.pipeline.idtscomponentui.aspx
    public class CsvParserTransformUI : Adapter.JsonSource.JsonSourceUIBase, IDtsComponentUI, TelriTor.PowerPack.Common.IUITesting, TelriTor.PowerPack.Common.IParserTransformUI
    {

        /// <summary>
        /// The format value selects CSV handling in the base, and the strings are the texts the
        /// base displays.
        /// </summary>
        public CsvParserTransformUI() : base(TelriTor.Common.Data.FileFormat.Csv, "Csv Parse Transform", "CSV", "CSV", "Transform File", "Static")
        { }
    }
}
