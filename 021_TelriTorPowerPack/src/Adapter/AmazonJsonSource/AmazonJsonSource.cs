/*
 * Registers an SSIS source adapter that parses JSON files held in Amazon S3 and takes all of its
 * reading and column logic from CloudStorageJsonSource. The attribute links the toolbox entry to a
 * designer UI type, a version and an icon. Both constructors pass the fixed flags and texts from
 * Consts to the base class. At run time, PreExecute adds a license check for the S3 JSON source
 * before the base pre-execution work.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using System;
using System.ComponentModel;
using TelriTor.AWS.Storage;
using TelriTor.Common;
using TelriTor.PowerPack.Adapter.AmazonJsonSource;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.AmazonJsonSource
{
    [DtsPipelineComponent(
        UITypeName = "TelriTor.PowerPack.Adapter.AmazonJsonSource.AmazonJsonSourceUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        CurrentVersion = Consts.CUR_VERSION,
        DisplayName = "ZS Amazon S3 JSON File Source",  //Title shown in toolbox
        Description = Consts.DESCRIPTION, //Description shown in toolbox
        ComponentType = ComponentType.SourceAdapter,//Type of component
        IconResource = "TelriTor.PowerPack.Resources.Adapter.AmazonJsonSource.ico"  //Small icon shown in toolbox
    )]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AmazonJsonSource : CloudStorageJsonSource
    {
        public AmazonJsonSource() :base (Consts.CLASSNAME,Consts.COMP_TYPE,Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CONTACT_INFO)
        {

        }
        /// <summary>
        /// Works like the parameterless constructor, except that the caller supplies the component
        /// class name instead of Consts.CLASSNAME.
        /// </summary>
        public AmazonJsonSource(string classname): base(classname, Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CONTACT_INFO)
        {

        }

        public override void PreExecute()
        {

            //Check if Component is Licensed (Shows Error and Cancels Execution if its not Licensed)
            CheckLicenseDts(false,GetLicenseTypes(LicenseType.AWS_JSON_SRC));

            base.PreExecute();
        }
    }
}
