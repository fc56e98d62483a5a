/*
 * Azure Blob CSV source that subclasses CloudStorageCsvSource and adds a license check before
 * execution. A static Consts class supplies the registration and constructor values.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using TelriTor.Common;

namespace TelriTor.PowerPack.Adapter.AzureCsvSource
{
    /// <summary>
    /// Attribute arguments must be constants, so the display name, icon, editor type and version
    /// are all taken from Consts.
    /// </summary>
    [DtsPipelineComponentAttribute(
        DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
        Description = Consts.DESCRIPTION ,
        IconResource = Consts.ICO_FILE ,
        UITypeName = Consts.UI_TYPE_NAME,
        CurrentVersion = Consts.CUR_VERSION ,
        ComponentType = Consts.COMP_TYPE)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AzureCsvSource : CloudStorageCsvSource
    {
        /// <summary>
        /// Passes the component type, the four capability flags, contact text and help link to the
        /// base. The unqualified DESCRIPTION resolves within this class and its bases, not to
        /// Consts.DESCRIPTION.
        /// </summary>
        public AzureCsvSource() : base(Consts.CLASSNAME, Consts.COMP_TYPE,
                Consts.SupportErrorOut,Consts.SupportConnection,Consts.SupportExternalMetadata,Consts.IsAsyncTransform,
                Consts.CONTACT_INFO,Consts.HELP_URL, DESCRIPTION)
        { }

        
        /// <summary>
        /// License validation for AzureCsvSource happens before the base pre-execution work starts.
        /// </summary>
        public override void PreExecute()
        {
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.AzureCsvSource,LicenseType.None,LicenseType.None), LicenseType.None, false);
            base.PreExecute();
        }
        
    }

    public static class Consts
    {
    	/// <summary>
    	/// These flags are static readonly rather than const. Code in other assemblies that reads
    	/// them therefore picks up changes without being recompiled.
    	/// </summary>
    	public static readonly bool SupportConnection=true;
    	public static readonly bool SupportErrorOut=true;
    	public static readonly bool SupportExternalMetadata=true;
    	public static readonly bool IsAsyncTransform=false;
        /// <summary>
        /// The attribute reads this through CurrentVersion. Raising it makes SSIS call
        /// PerformUpgrade for packages saved at a lower version.
        /// </summary>
        public const int CUR_VERSION = 1;
        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=AzureCsvSource"; 
        public const string CLASSNAME = "AzureCsvSource";
		public const string DISPLAY_NAME_BASE = "Azure Blob CSV File Source";
		public const string DESCRIPTION ="The Csv source for Azure Storage can be used to parse/read Csv files stored on Azure Blob Storage Service without downloading on local disk.";
        /// <summary>
        /// Concatenated at compile time, so DISPLAY_NAME_BASE "Azure Blob CSV File Source" becomes
        /// "ZS Azure Blob CSV File Source".
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + Consts.DISPLAY_NAME_BASE;
        public const string CONTACT_INFO = Consts.DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support"; 
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AzureCsvSource.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AzureCsvSource.AzureCsvSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
	}

}
