/*
 * Declares the XML source component. Consts holds its identity, display texts, icon, editor type
 * and feature flags. The DtsPipelineComponent attribute uses these for the designer toolbox, and
 * the constructor passes them to XmlParserBase.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using System;

namespace TelriTor.PowerPack.Adapter.XmlSource
{
    public static class Consts
    {
        public const int CUR_VERSION = 6; //To supress ? Not a valid Data Flow task when reopening SSIS package 
        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;
        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=XmlSource";
        public const string CLASSNAME = "XmlSource";
        public const string DISPLAY_NAME_BASE = "XML Source (Web API or File)";
        public const string DESCRIPTION = "The XML source is used to read data from XML files, XML REST/SOAP Web service or direct XML String.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;
        public const string CONTACT_INFO = DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.XmlSource.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.XmlSource.XmlSourceUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        /// <summary>
        /// Together these flags make a synchronous source that uses a connection and has an error
        /// output and external metadata columns.
        /// </summary>
        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [DtsPipelineComponent(
        DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
        ComponentType = Consts.COMP_TYPE,
        Description = Consts.DESCRIPTION,
        UITypeName = Consts.UI_TYPE_NAME,
        CurrentVersion = Consts.CUR_VERSION,
        IconResource = Consts.ICO_FILE)]
    public class XmlSource : XmlParserBase
    {
        /// <summary>
        /// Passes the display name, description and contact text as constructor arguments, whereas
        /// the XML destination exposes them as instance properties.
        /// </summary>
        public XmlSource()
             : base(Consts.CLASSNAME,
                    Consts.COMP_TYPE,
                    Consts.SupportErrorOut,
                    Consts.SupportConnection,
                    Consts.SupportExternalMetadata,
                    Consts.IsAsyncTransform,
                    Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CONTACT_INFO)
        {
        }
    }
}
