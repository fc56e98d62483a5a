/*
 * SSIS destination that writes CSV data to Azure Blob Storage. It derives from a cloud CSV
 * destination base and adds only a license check before execution. The Consts class below holds
 * the attribute and constructor values.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using System;
using System.ComponentModel;
using TelriTor.Common;

namespace TelriTor.PowerPack.Adapter.AzureCsvDestination
{
   
   
   /// <summary>
   /// Attribute arguments must be compile-time constants, so they come from Consts. CurrentVersion
   /// 4 makes SSIS call PerformUpgrade for packages saved at a lower version.
   /// </summary>
   [DtsPipelineComponentAttribute(
        DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
        Description = Consts.DESCRIPTION ,
        IconResource = Consts.ICO_FILE ,
        UITypeName = Consts.UI_TYPE_NAME,
        CurrentVersion = 4 ,
        ComponentType = Consts.COMP_TYPE)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AzureCsvDestination : CloudStorageCsvFileDestinationBase, ISupportAppend
    {
        /// <summary>
        /// Consts declares none of the capability flags passed first, so they come from
        /// FileReaderWriterConsts through inheritance. The unqualified DESCRIPTION is looked up in
        /// this class and its base types, not in Consts.
        /// </summary>
        public AzureCsvDestination()
            : base(Consts.CLASSNAME, Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform ,
        Consts.CONTACT_INFO,Consts.HELP_URL, DESCRIPTION)
        { }


        
        /// <summary>
        /// The license check runs first, so base.PreExecute does its setup only after
        /// CheckLicenseDts returns.
        /// </summary>
        public override void PreExecute()
        {
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.AzureCsvDestination, LicenseType.None, LicenseType.None), LicenseType.None, false);
            base.PreExecute();
        }

    }
    /// <summary>
    /// This class is not static because a static class cannot derive from FileReaderWriterConsts,
    /// and it inherits the shared flags from there.
    /// </summary>
    public class Consts : FileReaderWriterConsts
    {
        public const ComponentType COMP_TYPE = ComponentType.DestinationAdapter;
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=AzureCsvDestination"; 
        public const string CLASSNAME = "AzureCsvDestination";
        public const string DISPLAY_NAME_BASE = "Azure Blob CSV File Destination";
		public const string DISPLAY_NAME_TOOLBOX = "ZS " + Consts.DISPLAY_NAME_BASE;
        public const string CONTACT_INFO = Consts.DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support"; 
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AzureCsvDestination.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AzureCsvDestination.AzureCsvDestinationUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "The Azure Flat File Destination can be used to write data to Azure Blob Storage in CSV format from any source (e.g. SQL Server or Local Flat File).";
	}
}
