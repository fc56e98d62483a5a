/*
 * Registers the CSV parser transform with SSIS using the values in Consts and gets all its parsing
 * behavior from JsonParserBase, adding only a constructor.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using System.ComponentModel;
using TelriTor.PowerPack.Adapter;
using TelriTor.PowerPack.Adapter.JsonSource;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Transform.CsvParserTransform
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DtsPipelineComponent(
        UITypeName = Consts.UI_TYPE_NAME,
        CurrentVersion = Consts.CUR_VERSION, DisplayName = Consts.DISPLAY_NAME_TOOLBOX, Description = Consts.DESCRIPTION,
        ComponentType = ComponentType.Transform,
        IconResource = Consts.ICO_FILE)]
    public class CsvParserTransform : JsonParserBase, IParserTransform, ISupportErrorDocument
    {
        /// <summary>
        /// Passes an empty class name and three empty trailing strings; the component type and
        /// capability flags come from Consts.
        /// </summary>
        public CsvParserTransform() : base("", Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, "", "", "")
        {
        }
    }
}
