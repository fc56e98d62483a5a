/*
 * Reads XML files stored in Amazon S3 by reusing CloudStorageXmlSource, supplying only its
 * identity and feature flags. The pipeline attribute and the constructor both draw on Consts, so
 * the toolbox name, icon, editor type and version are kept in one place. Before execution starts,
 * PreExecute runs a license check and then hands over to the base class.
 */
using System;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using TelriTor.Common;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.AmazonXmlSource
{
    /// <summary>
    /// Run-Time and Editor Code.
    /// </summary>
    [DtsPipelineComponent(DisplayName = Consts.DISPLAY_NAME_TOOLBOX
        , Description = Consts.DESCRIPTION
        , IconResource = "TelriTor.PowerPack.Resources.Adapter.AmazonXmlSource.ico"
        , ComponentType = ComponentType.SourceAdapter
        , UITypeName = Consts.UI_TYPE_NAME
        , CurrentVersion = Consts.CUR_VERSION
    )]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AmazonXmlSource : CloudStorageXmlSource
    {

        /// <summary>
        /// Passes the display name, the component type and the four support flags from Consts,
        /// followed by the help link, the contact text and the icon name, in the order the base
        /// constructor takes them.
        /// </summary>
        public AmazonXmlSource()
            : base(Consts.DISPLAY_NAME_BASE, ComponentType.SourceAdapter,
            Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, Consts.HELP_URL,
            Consts.CONTACT_INFO, Consts.ICO_FILE
        ) { }

        public override void PreExecute()
        {
            // The license check comes before base.PreExecute, so it runs before the base class
            // prepares any reading.
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.Enterprise, default(LicenseType), default(LicenseType), Lic.O.PA), default(LicenseType), false);
            
            base.PreExecute();
        }
    }

    /// <summary>
    /// These are the values for the S3 XML source only. ApiDestination declares its own Consts
    /// class in another namespace.
    /// </summary>
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;
        public const string HELP_URL = "https://vendor.example/links/?id=ssis_powerpack_help&src=AmazonXmlSource";
        public const string CLASSNAME = "AmazonXmlSource"; //Needed for ResourceList
        public const string DISPLAY_NAME_BASE = "Amazon S3 XML File Source";
        public const string DESCRIPTION = "The Xml source for Amazon Storage can be used to Parse/read Xml files stored on Amazon S3 Service (AWS Simple Storage Service) without downloading on local disk."; 
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon S3 XML File Source"; //Needed for ResourceList
        public const string CONTACT_INFO = "Amazon S3 XML File Source; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AmazonXmlSource.ico"; //Needed for ResourceList
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonXmlSource.AmazonXmlSourceUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502"; //Needed for ResourceList
                
        /// <summary>
        /// SupportConnection, SupportErrorOut and SupportExternalMetadata are true and
        /// IsAsyncTransform is false. They are passed straight to the base constructor.
        /// </summary>
        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;
    }
}
