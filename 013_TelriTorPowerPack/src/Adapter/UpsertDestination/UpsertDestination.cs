/*
 * Registers an SSIS pipeline destination adapter whose toolbox name, icon, description, version
 * and editor type all come from Consts; the constructor hands the class name, component type,
 * error-output, connection and external-metadata support flags, synchronous mode and help link to
 * UpsertComponentBase.
 */
using System.Dynamic;
using System.ComponentModel;
using System.Data.SqlClient;
using Microsoft.SqlServer.Dts.Design;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using TelriTor.JsonShredder;
using TelriTor.Common.Data;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Common.Data;

namespace TelriTor.PowerPack.Adapter.UpsertDestination
{
    /// <summary>
    /// UITypeName points at a test UI assembly in DEBUG builds and the release UI assembly
    /// otherwise.
    /// </summary>
    [DtsPipelineComponent(DisplayName = Consts.DISPLAY_NAME_TOOLBOX, ComponentType = ComponentType.DestinationAdapter, CurrentVersion = Consts.CUR_VERSION, IconResource = Consts.ICO_FILE, Description = Consts.DESCRIPTION, UITypeName = Consts.UI_TYPE_NAME)]
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    public class UpsertDestination : UpsertComponentBase, ISupportOptionalOutputs
    {
        public UpsertDestination() : base(
              Consts.CLASSNAME,
              Consts.COMP_TYPE, Consts.SupportErrorOut, 
              Consts.SupportConnection, Consts.SupportExternalMetadata,
              Consts.IsAsyncTransform, 0,
              Consts.HELP_URL)
        {
            // Runs after the base constructor, so this value replaces any the base assigned.
            SupportCustomPropsForExtCols = true;
        }
    }

    
}
