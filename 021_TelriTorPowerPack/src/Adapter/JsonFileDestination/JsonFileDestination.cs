/*
 * Declares a JSON file destination component whose behaviour comes entirely from
 * JsonGeneratorBase. This class only supplies the attribute metadata and constructor flags from
 * its own namespace's Consts, and exposes three identity strings through properties.
 */
using System;
using System.ComponentModel;
using System.Xml.Schema;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;

using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Transform.GeneratorTransform;
using SSISHelper = TelriTor.PowerPack.Common.SsisHelper;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.Common.Ssis;
using TelriTor.PowerPack.Transform.JsonGeneratorTransform;

namespace TelriTor.PowerPack.Adapter.JsonFileDestination
{
    [DtsPipelineComponent(
        DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
        Description =
            Consts.DESCRIPTION,
        IconResource =
            Consts.ICO_FILE, ComponentType = Consts.COMP_TYPE, UITypeName = Consts.UI_TYPE_NAME,
        CurrentVersion = Consts.CUR_VERSION)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class JsonFileDestination : JsonGeneratorBase, IGeneratorTransform, ISupportHeaderFotter,
        IStreamWriter,
        ISupportFileWriter
    {
        #region Construct & Version Upgrade

        /// <summary>
        /// Passes connection support on, error output and external metadata off, and asynchronous
        /// input handling on.
        /// </summary>
        public JsonFileDestination()
            : base(
            "TXT_ADAPTER_DESC",
            Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata,
            Consts.IsAsyncTransform)
        {
        }

        /// <summary>
        /// These expose the Consts identity strings as instance properties.
        /// </summary>
        public string DISPLAY_NAME_BASE => Consts.DISPLAY_NAME_BASE;
        public string DESCRIPTION => Consts.DESCRIPTION;
        public string CONTACT_INFO => Consts.CONTACT_INFO;

        #endregion
    }
}
