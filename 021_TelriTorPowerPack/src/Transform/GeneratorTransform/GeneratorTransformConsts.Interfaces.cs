/*
 * Contracts for the generator transforms. GenOutputMode is the output-mode enum shared across
 * generators, while each generator also has its own enum. IGeneratorTransform exposes a
 * transform's property names, help texts and defaults, plus calls to create its properties, give
 * its output mode as a GenOutputMode, and build map information and CSV generation arguments. Most
 * settings come as a triple of name, _DESC text and _DEFAULT value, so a caller can create and
 * describe each property the same way for every generator. Header and footer settings come through
 * ISupportHeaderFotter, and file append and overwrite settings through the separate
 * ISupportFileWriter.
 */
using System.ComponentModel;
using TelriTor.Common.Data;
using TelriTor.Common.Data.MapFile;

namespace TelriTor.PowerPack.Transform.GeneratorTransform
{
    /// <summary>
    /// Implicit values run from 0 to 3. JsonOutputMode has the same numbers for the same names.
    /// CsvOutputMode and XmlOutputMode number MultiFileFormat as 1, which here is
    /// SingleFileArrayFormat, so a plain numeric cast does not pair names.
    /// </summary>
    public enum GenOutputMode
    {
        SingleFileFormat,
        SingleFileArrayFormat,
        MultiFileFormat,
        SingleDatasetArrayFormat
    }
    
    /// <summary>
    /// Every implementer also has to supply the header and footer members of ISupportHeaderFotter.
    /// </summary>
    public interface IGeneratorTransform: ISupportHeaderFotter
    {
        #region Transformation Description
        /// <summary>
        /// Whether the transform takes a runtime connection. The PROP_RUNTIMECONNECTION name and
        /// help text go with it.
        /// </summary>
        bool SupportConnection { get; }

        string PROP_RUNTIMECONNECTION { get; }
        string PROP_RUNTIMECONNECTION_DESC { get; }

        void CreateGenProperties();
        /// <summary>
        /// Turns the transform's own mode value into the shared enum, so code working across
        /// generators can switch on one type.
        /// </summary>
        GenOutputMode GetOutputModeGeneric();
        MapInfo GetMapInfoInstance();
        /// <summary>
        /// multiContentMode is passed in by the caller and not read from the transform.
        /// </summary>
        CsvGenArgs GetCsvGenArgs(bool multiContentMode);

        string DISPLAY_NAME_BASE { get; }
        string DESCRIPTION { get; }
        string CONTACT_INFO { get; }

        string OUTPUT_COL_NAME { get; }
        string OUTPUT_COL_NAME_DESC { get; }

        // Source
        string INPUT_PREFIX { get; }

        string PROP_INPUT_DATASET_INPUT_ID { get; }
        string PROP_INPUT_DATASET_INPUT_ID_DESC { get; }
        /// <summary>
        /// The default input id is an int, while the name and help text beside it are strings.
        /// </summary>
        int PROP_INPUT_DATASET_INPUT_ID_DEFAULT { get; }

        string PROP_OUTPUT_MODE { get; }
        string PROP_OUTPUT_MODE_DESC { get; }
        /// <summary>
        /// Typed object, so each implementer can return a value of its own output-mode enum, such
        /// as JsonOutputMode or XmlOutputMode.
        /// </summary>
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
        /// <summary>
        /// A fourth culture string, next to the usual name, help text and default triple.
        /// </summary>
        string PROP_CULTURE_DEFAULT_MISSING_PROP { get; }
        #endregion
    }

    /// <summary>
    /// File append and overwrite settings, each given as a name, help text and default. Only
    /// transforms that write files need it, and IGeneratorTransform does not extend it.
    /// </summary>
    public interface ISupportFileWriter
    {
        string PROP_APPEND { get; }
        string PROP_APPEND_DESC { get; }
        bool PROP_APPEND_DEFAULT { get; }

        string PROP_OVERWRITE_IF_EXISTS { get; }
        string PROP_OVERWRITE_IF_EXISTS_DESC { get; }
        bool PROP_OVERWRITE_IF_EXISTS_DEFAULT { get; }
    }


    /// <summary>
    /// Header and footer settings. The text can come from fixed strings or, when the flag is set,
    /// from input columns named by the two index properties.
    /// </summary>
    public interface ISupportHeaderFotter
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

        /// <summary>
        /// Names of the input properties that keep the header and footer column names.
        /// </summary>
        string PROP_DOCUMENT_HEADER_COL_INDEX { get; }
        string PROP_DOCUMENT_FOOTER_COL_INDEX { get; }
    }
}
