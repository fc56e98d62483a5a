/*
 * An XML generator pipeline transform made of two classes. XmlGeneratorTransform carries the SSIS
 * registration attribute, forwards its capability flags to the base class, and exposes its display
 * name, description, contact text and default output mode through instance getters.
 * XmlGeneratorBase extends GeneratorTransformBase with the XML work: it adds the XML properties,
 * maps between XmlOutputMode and GenOutputMode, and supplies an XmlMapInfo. It also reads those
 * properties back into a CsvGenArgs. The property names written in CreateGenProperties are the
 * same ones read in GetCsvGenArgs, so renaming one means changing both.
 */
using System;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.Common.Data.MapFile;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Transform.GeneratorTransform;


namespace TelriTor.PowerPack.Transform.XmlGeneratorTransform
{
    [DtsPipelineComponent(ComponentType = Consts.COMP_TYPE,
    UITypeName = Consts.UI_TYPE_NAME,
    CurrentVersion = Consts.CUR_VERSION,
    DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
    Description = Consts.DESCRIPTION,
    IconResource = Consts.ICO_FILE)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class XmlGeneratorTransform : XmlGeneratorBase, IGeneratorTransform, ISupportHeaderFotter
    {
        public XmlGeneratorTransform() : base(Consts.CLASSNAME, Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform)
        {
        }
        /// <summary>
        /// Each of these four getters returns the matching Consts value unchanged.
        /// </summary>
        public string DISPLAY_NAME_BASE
        {
            get { return Consts.DISPLAY_NAME_BASE; }
        }

        public string DESCRIPTION
        {
            get { return Consts.DESCRIPTION; }
        }

        public string CONTACT_INFO
        {
            get { return Consts.CONTACT_INFO; }
        }

        public object PROP_OUTPUT_MODE_DEFAULT
        {
            get { return Consts.PROP_OUTPUT_MODE_DEFAULT; }
        }
    }

    /// <summary>
    /// The shared XML layer over GeneratorTransformBase. Its constructor is protected, so it is
    /// only used through derived components such as XmlGeneratorTransform.
    /// </summary>
    public class XmlGeneratorBase : GeneratorTransformBase
    {

        protected XmlGeneratorBase(string className, ComponentType componentType, bool supportErrorOutput, bool supportConnection, bool supportExternalMetadata, bool isAsyncTransform) : base(className, componentType, supportErrorOutput, supportConnection, supportExternalMetadata, isAsyncTransform)
        {
        }

        /// <summary>
        /// The getters from here down expose Consts texts as instance members, except the two
        /// runtime-connection getters, which read the Strings resources instead.
        /// </summary>
        public string OUTPUT_COL_NAME
        {
            get { return Consts.OUTPUT_COL_NAME; }
        }

        public string OUTPUT_COL_NAME_DESC
        {
            get { return Consts.OUTPUT_COL_NAME_DESC; }
        }


        public string INPUT_PREFIX
        {
            get { return Consts.INPUT_PREFIX; }
        }

        public string PROP_DONT_INCLUDE_NULL_ATTR_DESC
        {
            get
            {
                return Consts.PROP_DONT_INCLUDE_NULL_ATTR_DESC;
            }
        }

        public string PROP_INDENT_OUTPUT_DESC
        {
            get
            {
                return Consts.PROP_INDENT_OUTPUT_DESC;
            }
        }

        public string PROP_LAYOUT_DESC
        {
            get
            {
                return Consts.PROP_LAYOUT_DESC;
            }
        }

        public string PROP_OUTPUT_MODE_DESC
        {
            get
            {
                return Consts.PROP_OUTPUT_MODE_DESC;
            }
        }

        public string PROP_INPUT_DATASET_INPUT_ID_DESC
        {
            get
            {
                return Consts.PROP_INPUT_DATASET_INPUT_ID_DESC;
            }
        }




        public string PROP_RUNTIMECONNECTION_DESC
        {
            get
            {
                return Strings.RuntimeConnection_Desc;
            }
        }

        public string PROP_RUNTIMECONNECTION
        {
            get
            {
                return Strings.RuntimeConnection;
            }
        }



        /// <summary>
        /// The base generator properties are created first and the XML ones after them. Each name
        /// created here is read back in GetCsvGenArgs.
        /// </summary>
        public override void CreateGenProperties()
        {
            base.CreateGenProperties();

            CreatePropertySafe(Consts.PROP_DONOTOUTPUT_XML_DECLARE, Consts.PROP_DONOTOUTPUT_XML_DECLARE_DESC, false);

            CreatePropertySafe(Consts.PROP_XML_STAND_ALONE, Consts.PROP_XML_STAND_ALONE_DESC, Consts.PROP_XML_STAND_ALONE_DEFAULT);


            CreatePropertySafe(Consts.PROP_NAMESPACES, Consts.PROP_NAMESPACES_DESC, Consts.PROP_NAMESPACES_DEFAULT);
            CreatePropertySafe(Consts.PROP_ROOT_ELEMENT, Consts.PROP_ROOT_ELEMENT_DESC, Consts.PROP_ROOT_ELEMENT_DEFAULT);
            CreatePropertySafe(Consts.PROP_ROOT_ELEMENT_PREFIX, Consts.PROP_ROOT_ELEMENT_PREFIX_DESC, Consts.PROP_ROOT_ELEMENT_PREFIX_DEFAULT);

            //IgnoreStaticAttributeForEmptyNestedPropertyCheck
            var propIgnoreStaticAttributeForEmptyNestedPropertyCheck = CreatePropertySafe(Consts.PROP_IgnoreStaticAttributeForEmptyNestedPropertyCheck, Consts.PROP_IgnoreStaticAttributeForEmptyNestedPropertyCheck_DESC, Consts.PROP_IgnoreStaticAttributeForEmptyNestedPropertyCheck_DEFAULT);
        }



        /// <summary>
        /// Reads the stored output mode as XmlOutputMode, with MultiFileFormat as the fallback
        /// passed to GetProperty, and then converts it. For example, SingleDatasetArrayFormat
        /// becomes GenOutputMode.SingleDatasetArrayFormat.
        /// </summary>
        public GenOutputMode GetOutputModeGeneric()
        {
            return ToGenModeFromXml(GetProperty<XmlOutputMode>(PROP_OUTPUT_MODE, XmlOutputMode.MultiFileFormat));
        }

        /// <summary>
        /// Maps one to one the three modes that both enums share. Any other value throws
        /// ArgumentOutOfRangeException, with the mode's name as the parameter name.
        /// </summary>
        public static GenOutputMode ToGenModeFromXml(XmlOutputMode mode)
        {
            switch (mode)
            {
                case XmlOutputMode.SingleFileFormat:
                    return GenOutputMode.SingleFileFormat;
                case XmlOutputMode.MultiFileFormat:
                    return GenOutputMode.MultiFileFormat;
                case XmlOutputMode.SingleDatasetArrayFormat:
                    return GenOutputMode.SingleDatasetArrayFormat;
                default:
                    throw new ArgumentOutOfRangeException(mode.ToString());
            }
        }
        /// <summary>
        /// The inverse of ToGenModeFromXml over the same three modes, and it throws the same
        /// exception for any other value.
        /// </summary>
        public static XmlOutputMode ToXmlModeFromGen(GenOutputMode mode)
        {
            switch (mode)
            {
                case GenOutputMode.SingleFileFormat:
                    return XmlOutputMode.SingleFileFormat;
                case GenOutputMode.MultiFileFormat:
                    return XmlOutputMode.MultiFileFormat;
                case GenOutputMode.SingleDatasetArrayFormat:
                    return XmlOutputMode.SingleDatasetArrayFormat;
                default:
                    throw new ArgumentOutOfRangeException(mode.ToString());
            }
        }
        /// <summary>
        /// Returns a new XmlMapInfo on each call, typed as MapInfo, with input support switched on.
        /// </summary>
        public MapInfo GetMapInfoInstance()
        {
            MapInfo map = new XmlMapInfo();
            map.EnableInputSupport = true;
            return map;
        }

        /// <summary>
        /// Starts from the common arguments for FileFormat.XML and overlays the XML settings read
        /// from the properties created in CreateGenProperties. Only after that does it apply the
        /// file-writer settings for multiContentMode.
        /// </summary>
        public CsvGenArgs GetCsvGenArgs(bool multiContentMode)
        {
            var arg = GetCsvGenArgsCommon(FileFormat.XML);

            // Namespaces, prefix and standalone fall back to empty strings, while the root element
            // and the declaration flag use their Consts defaults.
            arg.XmlNameSpaces = GetProperty<string>(Consts.PROP_NAMESPACES, "");
            arg.XmlRootElement = GetProperty<string>(Consts.PROP_ROOT_ELEMENT, Consts.PROP_ROOT_ELEMENT_DEFAULT);
            arg.XmlPrefix = GetProperty<string>(Consts.PROP_ROOT_ELEMENT_PREFIX, "");
            arg.DoNotOutputXmlDeclaration = GetProperty<bool>(Consts.PROP_DONOTOUTPUT_XML_DECLARE, Consts.PROP_DONOTOUTPUT_XML_DECLARE_DEFAULT);
            arg.XmlStandalone = GetProperty<string>(Consts.PROP_XML_STAND_ALONE, "");
            arg.IgnoreStaticAttributeForEmptyNestedPropertyCheck = GetProperty<bool>(Consts.PROP_IgnoreStaticAttributeForEmptyNestedPropertyCheck, Consts.PROP_IgnoreStaticAttributeForEmptyNestedPropertyCheck_DEFAULT);

            SetFileWriterArgs(multiContentMode, arg);

            return arg;
        }        
    }

   
}
