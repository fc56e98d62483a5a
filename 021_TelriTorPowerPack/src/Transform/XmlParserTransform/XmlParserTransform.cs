/*
 * An XML parsing pipeline component whose only member is its constructor. The SSIS attribute
 * registers it from Consts. All parsing behaviour comes from JsonParserBase, which receives this
 * component's flags, display names and contact text.
 */
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Adapter;
using TelriTor.PowerPack.Adapter.JsonSource;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Transform.XmlParserTransform
{
    [DtsPipelineComponent(ComponentType = Consts.COMP_TYPE,
        UITypeName = Consts.UI_TYPE_NAME,
        CurrentVersion = Consts.CUR_VERSION,
        DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
        Description = Consts.DESCRIPTION,
        IconResource = Consts.ICO_FILE)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class XmlParserTransform : TelriTor.PowerPack.Adapter.JsonSource.JsonParserBase, IParserTransform, ISupportErrorDocument
    {
        /// <summary>
        /// Passes the class name, the component type and the four flags, followed by the display
        /// name, toolbox name and contact text from Consts.
        /// </summary>
        public XmlParserTransform() : base(Consts.CLASSNAME, Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, Consts.DISPLAY_NAME_BASE, Consts.DISPLAY_NAME_TOOLBOX, Consts.CONTACT_INFO)
        {
        }
    }
}
