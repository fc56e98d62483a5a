/*
 * Declares the SSIS upsert destination component, registering it with the pipeline from the values
 * in Consts and passing its capability flags to UpsertComponentBase.
 */
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.Data;
using TelriTor.PowerPack.Common;
using Microsoft.SqlServer.Dts.Pipeline;

namespace TelriTor.PowerPack.Adapter.UpsertDestination
{
    /// <summary>
    /// EditorBrowsable Never hides the type from IntelliSense; the registration attribute accepts
    /// only compile-time constants, so every Consts value it reads must be const.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [DtsPipelineComponent(
    ComponentType = Consts.COMP_TYPE,
        UITypeName = Consts.UI_TYPE_NAME,
        CurrentVersion = Consts.CUR_VERSION,
        DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
        Description = Consts.DESCRIPTION,
        IconResource = Consts.ICO_FILE
    )]
    public class UpsertDestination : UpsertComponentBase, ISupportOptionalOutputs
    {
        public UpsertDestination()
            : base(
                A.a.dc(201490),
                    Consts.COMP_TYPE,
                    Consts.SupportErrorOut,
                    Consts.SupportConnection,
                    Consts.SupportExternalMetadata,
                    Consts.IsAsyncTransform,
                    0,
                    A.a.dc(151501))
        {
            SupportCustomPropsForExtCols = true;
        }
    }
}
