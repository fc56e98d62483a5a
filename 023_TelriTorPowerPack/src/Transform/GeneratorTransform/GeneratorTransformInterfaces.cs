/*
 * Declares what a generator transform must expose. Each configurable setting is supplied as a
 * property name, a description and a default in separate members. It also provides a
 * CreateGenProperties method, its output mode as a GenOutputMode, a MapInfo instance and CSV
 * generation arguments. IGeneratorTransform inherits the header and footer groups from
 * ISupportHeaderFotter, so every implementer supplies those too. ISupportFileWriter follows the
 * same three-member pattern for append and overwrite, but IGeneratorTransform does not inherit it.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.Common.Data.MapFile;
using TelriTor.PowerPack.Transform.JsonGeneratorTransform;

namespace TelriTor.PowerPack.Transform.GeneratorTransform
{
    /// <summary>
    /// Members come in groups sharing a stem, such as PROP_INDENT_OUTPUT, PROP_INDENT_OUTPUT_DESC
    /// and PROP_INDENT_OUTPUT_DEFAULT. The default is bool for flags and string for text.
    /// PROP_OUTPUT_MODE_DEFAULT is typed object, so it can hold any implementer's mode value.
    /// </summary>
    public  interface IGeneratorTransform :ISupportHeaderFotter
    {
        bool SupportConnection { get; }
        string PROP_RUNTIMECONNECTION { get; }
        string PROP_RUNTIMECONNECTION_DESC { get; }
        void CreateGenProperties();

        /// <summary>
        /// The JSON, XML and CSV transforms each have their own mode enum; this method is where a
        /// transform reports its mode as the common GenOutputMode.
        /// </summary>
        GenOutputMode GetOutputModeGeneric();

        MapInfo GetMapInfoInstance();
        CsvGenArgs GetCsvGenArgs(bool multiContentMode);

        string DISPLAY_NAME_BASE { get; }
        string DESCRIPTION { get; }
        string CONTACT_INFO { get; }

        string OUTPUT_COL_NAME { get; }
        string OUTPUT_COL_NAME_DESC { get; }
        string INPUT_PREFIX { get; }

        string PROP_INPUT_DATASET_INPUT_ID { get; }
        string PROP_INPUT_DATASET_INPUT_ID_DESC { get; }
        int PROP_INPUT_DATASET_INPUT_ID_DEFAULT { get; }

        string PROP_OUTPUT_MODE { get; }
        string PROP_OUTPUT_MODE_DESC { get; }
        object PROP_OUTPUT_MODE_DEFAULT { get; }

        string PROP_LAYOUT { get; }
        string PROP_LAYOUT_DESC { get; }
        string PROP_LAYOUT_DEFAULT { get; }

        string PROP_DONT_INCLUDE_NULL_ATTR { get; }
        string PROP_DONT_INCLUDE_NULL_ATTR_DESC { get; }
        bool PROP_DONT_INCLUDE_NULL_ATTR_DEFAULT { get; }

        string PROP_DONT_INCLUDE_EMPTY_NESTED_ATTR { get; }
        string PROP_DONT_INCLUDE_EMPTY_NESTED_ATTR_DESC { get; }
        bool PROP_DONT_INCLUDE_EMPTY_NESTED_ATTR_DEFAULT { get; }

        string PROP_DONT_INCLUDE_EMPTY_ARRAY_ATTR { get; }
        string PROP_DONT_INCLUDE_EMPTY_ARRAY_ATTR_DESC { get; }
        bool PROP_DONT_INCLUDE_EMPTY_ARRAY_ATTR_DEFAULT { get; }

        string PROP_INDENT_OUTPUT { get; }
        string PROP_INDENT_OUTPUT_DESC { get; }
        bool PROP_INDENT_OUTPUT_DEFAULT { get; }

        string PROP_DATETIME_FORMAT { get; }
        string PROP_DATETIME_FORMAT_DESC { get; }
        string PROP_DATETIME_FORMAT_DEFAULT { get; }

        string PROP_CULTURE { get; }
        string PROP_CULTURE_DESC { get; }
        string PROP_CULTURE_DEFAULT { get; }
        string PROP_CULTURE_DEFAULT_MISSING_PROP { get; }
    }
    public  interface ISupportHeaderFotter
    {
        string PROP_USE_COL_FOR_HEADER_FOOTER { get; }
        string PROP_USE_COL_FOR_HEADER_FOOTER_DESC { get; }
        bool PROP_USE_COL_FOR_HEADER_FOOTER_DEFAULT { get; }


        string PROP_DOCUMENT_HEADER { get; }
        string PROP_DOCUMENT_HEADER_DESC { get; }
        string PROP_DOCUMENT_HEADER_DEFAULT { get; }

        string PROP_DOCUMENT_FOOTER { get; }
        string PROP_DOCUMENT_FOOTER_DESC { get; }
        string PROP_DOCUMENT_FOOTER_DEFAULT { get; }

    }

    /// <summary>
    /// Not in IGeneratorTransform's inheritance chain, so an implementer must declare this
    /// interface separately.
    /// </summary>
    public interface ISupportFileWriter
    {
        string PROP_APPEND { get;}
        string PROP_APPEND_DESC { get;}
        bool PROP_APPEND_DEFAULT { get;}

        string PROP_OVERWRITE_IF_EXISTS { get;}
        string PROP_OVERWRITE_IF_EXISTS_DESC { get;}
        bool PROP_OVERWRITE_IF_EXISTS_DEFAULT { get;}
    }


}
