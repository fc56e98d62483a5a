/*
 * Azure Blob JSON source that subclasses CloudStorageJsonSource and adds a license check before
 * execution. It takes its registration values from a static Consts class. A second constructor
 * lets a caller supply a different class name.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using TelriTor.Common;

namespace TelriTor.PowerPack.Adapter.AzureJsonSource
{
    /// <summary>
    /// Constants feed this attribute because attribute arguments must be compile-time values.
    /// </summary>
    [DtsPipelineComponentAttribute(
        DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
        Description = Consts.DESCRIPTION ,
        IconResource = Consts.ICO_FILE ,
        UITypeName = Consts.UI_TYPE_NAME,
        CurrentVersion = Consts.CUR_VERSION ,
        ComponentType = Consts.COMP_TYPE)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AzureJsonSource : CloudStorageJsonSource
    {
        /// <summary>
        /// The default constructor uses Consts.CLASSNAME as the component's class name.
        /// </summary>
        public AzureJsonSource() : base(Consts.CLASSNAME, Consts.COMP_TYPE,
                Consts.SupportErrorOut,Consts.SupportConnection,Consts.SupportExternalMetadata,Consts.IsAsyncTransform,
                Consts.CONTACT_INFO,Consts.HELP_URL, DESCRIPTION)
        { }

        
        /// <summary>
        /// Takes the same arguments as the default constructor except the class name, which the
        /// caller provides.
        /// </summary>
        public AzureJsonSource(string classname) : base(classname, Consts.COMP_TYPE,
                Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform,
		Consts.CONTACT_INFO, Consts.HELP_URL, DESCRIPTION)
        { }
        

        /// <summary>
        /// The AzureJsonSource license check runs before base.PreExecute.
        /// </summary>
        public override void PreExecute()
        {
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.AzureJsonSource,LicenseType.None,LicenseType.None), LicenseType.None, false);
            base.PreExecute();
        }

    }

    public static class Consts
    {
    	/// <summary>
    	/// The four capability flags are static readonly, not const, so their values are set when
    	/// Consts is first used.
    	/// </summary>
    	public static readonly bool SupportConnection=true;
    	public static readonly bool SupportErrorOut=true;
    	public static readonly bool SupportExternalMetadata=true;
    	public static readonly bool IsAsyncTransform=false;
        /// <summary>
        /// The attribute reads this through CurrentVersion. SSIS compares it with the version
        /// stored in a saved package.
        /// </summary>
        public const int CUR_VERSION = 1;
        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=AzureJsonSource"; 
        public const string CLASSNAME = "AzureJsonSource";
		public const string DISPLAY_NAME_BASE = "Azure Blob JSON File Source";
		public const string DESCRIPTION ="The JSON source for Azure Storage can be used to Parse/read JSON files stored on Azure S3 Service (AWS Simple Storage Service) without downloading on local disk.";
        /// <summary>
        /// Concatenated at compile time from DISPLAY_NAME_BASE, so it follows any change to the
        /// base name.
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + Consts.DISPLAY_NAME_BASE;
        public const string CONTACT_INFO = Consts.DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support"; 
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AzureJsonSource.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AzureJsonSource.AzureJsonSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
	}

}
