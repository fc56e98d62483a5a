/*
 * Declares the XML file destination as an SSIS pipeline component. Consts gathers its type, class
 * name, display texts, icon resource, editor type name, version and feature flags. The
 * DtsPipelineComponent attribute reads these to list the component in the designer toolbox, and
 * the constructor passes the flags to XmlGeneratorBase. The flags make it an asynchronous
 * destination that uses a connection but has no error output and no external metadata.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using System.ComponentModel;
using System.IO;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Transform.GeneratorTransform;
using TelriTor.PowerPack.Transform.XmlGeneratorTransform;
using System;
using TelriTor.Common;

namespace TelriTor.PowerPack.Adapter.XmlFileDestination
{
    /// <summary>
    /// Inherits GeneratorTransformConsts, so members defined there are also reachable through this
    /// Consts.
    /// </summary>
    public class Consts : GeneratorTransformConsts
    {
        public const ComponentType COMP_TYPE = ComponentType.DestinationAdapter;
        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=XmlFileDestination";
        public const string CLASSNAME = "XmlFileDestination";
        public const string DISPLAY_NAME_BASE = "XML File Destination";
        /// <summary>
        /// The toolbox name is the base display name with a "ZS " prefix.
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;
        public const string CONTACT_INFO = DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.XmlFileDestination.ico";
        /// <summary>
        /// Assembly-qualified name of the editor class the designer loads; it must match that
        /// assembly's name, version, culture and key token exactly.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.XmlFileDestination.XmlFileDestinationUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "The XML File Destination can be used to create/append XML file from single or multiple inputs. You can create simple or nested XML document using this component.";
        public const int CUR_VERSION = 2; //To supress ? Not a valid Data Flow task when reopening SSIS package 
        public const XmlOutputMode PROP_OUTPUT_MODE_DEFAULT = XmlOutputMode.SingleFileFormat;
        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = false;
        public static readonly bool SupportExternalMetadata = false;
        public static readonly bool IsAsyncTransform = true;

    }

    // The DtsPipelineComponentAttribute adds an instance of the component to the
    // Toolbox, and describes the component in SQL Server Management Studio.
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [DtsPipelineComponent(
        DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
        ComponentType = Consts.COMP_TYPE,
        Description = Consts.DESCRIPTION,
        UITypeName = Consts.UI_TYPE_NAME,
        CurrentVersion = Consts.CUR_VERSION,
        IconResource = Consts.ICO_FILE)]
    public class XmlFileDestination : XmlGeneratorBase, IGeneratorTransform, ISupportHeaderFotter, IStreamWriter, ISupportFileWriter
    {
        /// <summary>
        /// These instance properties return the same text and default as the Consts members of the
        /// same names, so a change to one must be copied to the other.
        /// </summary>
        public string DISPLAY_NAME_BASE { get { return "XML File Destination"; } }
        public string DESCRIPTION { get { return "The XML File Destination can be used to create/append XML file from single or multiple inputs. You can create simple or nested XML document using this component."; } }
        public string CONTACT_INFO { get { return "XML File Destination" + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support"; } }
        public object PROP_OUTPUT_MODE_DEFAULT { get { return XmlOutputMode.SingleFileFormat; } }

        /// <summary>
        /// The feature flags come from Consts. IsAsyncTransform set to true makes SSIS give the
        /// component output buffers separate from its input buffers.
        /// </summary>
        public XmlFileDestination()
            : base(Consts.CLASSNAME,
                Consts.COMP_TYPE,
                Consts.SupportErrorOut,
                Consts.SupportConnection,
                Consts.SupportExternalMetadata,
                Consts.IsAsyncTransform
                )
        {

        }
    }
}
