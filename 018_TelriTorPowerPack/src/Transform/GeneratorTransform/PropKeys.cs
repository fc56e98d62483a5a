using TelriTor.PowerPack.Transform.CsvGeneratorTransform;
using XmlConsts = TelriTor.PowerPack.Transform.XmlGeneratorTransform.Consts;

namespace TelriTor.PowerPack.Transform.GeneratorTransform
{
    /// <summary>
    /// Written from the generator page: its names for the custom properties of the generators
    /// (the names GeneratorTransformBase and the CSV/XML generators register). The page's options
    /// that no generator reads keep names of their own (JsonIndentSpaceCount, TrimWhitespace,
    /// TrimValues, XmlSelfCloseElem, CreateNewFile, CreateFolder).
    /// </summary>
    public static class PropKeys
    {
        public const string OutputMode = "Output Mode";
        public const string MappingXml = "Layout";
        public const string DoNotOutputNullProperty = "Don't include NULL attribute";
        public const string DatetimeFormat = "DateTime format";
        public const string CultureName = "Culture";
        public const string DetailRowHeaderFooter = "Use Input Column For Header/Footer";
        // On the component the static text; on an input the header/footer column's lineage ID.
        public const string RowHeader = "Document Header";
        public const string RowFooter = "Document Footer";
        public const string DetailRowHeader = GeneratorTransformConsts.PROP_DOCUMENT_HEADER_COL_NAME;
        public const string DetailRowFooter = GeneratorTransformConsts.PROP_DOCUMENT_FOOTER_COL_NAME;
        public const string EncodingType = ComponentConst.PROP_ENCODING;
        public const string EncodingName = ComponentConst.PROP_ENCODING_CODEPAGE;

        public const string ColDelimiter = CsvGeneratorBase.PROP_COLUMNDELIMITER;
        public const string RowDelimiter = CsvGeneratorBase.PROP_ROWDELIMITER;
        public const string QuoteEachValues = CsvGeneratorBase.PROP_QUOTES_AROUND_VALUE;
        public const string AlwaysQuote = CsvGeneratorBase.PROP_ALWAYS_QUOTE;
        public const string DoNotOutputColHeader = CsvGeneratorBase.PROP_FIRST_ROW_HAS_COLUMNNAMES;

        public const string XmlNamespaces = XmlConsts.PROP_NAMESPACES;
        public const string RootElement = XmlConsts.PROP_ROOT_ELEMENT;
        public const string RootElementPrefix = XmlConsts.PROP_ROOT_ELEMENT_PREFIX;
        public const string OmitXmlDeclaration = XmlConsts.PROP_DONOTOUTPUT_XML_DECLARE;
        public const string Standalone = XmlConsts.PROP_XML_STAND_ALONE;
        public const string IgnoreStaticAttrNullChk = XmlConsts.PROP_IgnoreStaticAttributeForEmptyNestedPropertyCheck;

        public const string JsonIndentSpaceCount = "JsonIndentSpaceCount";
        public const string TrimWhitespace = "TrimWhitespace";
        public const string TrimValues = "TrimValues";
        public const string XmlSelfCloseElem = "XmlSelfCloseElem";
        public const string CreateNewFile = "CreateNewFile";
        public const string CreateFolder = "CreateFolder";
    }

    /// <summary>
    /// The page's defaults: the generators' own.
    /// </summary>
    public static class Defaults
    {
        public const string ColumnDelimiter = CsvGeneratorBase.PROP_COLUMNDELIMITER_DEFAULT;
        public const string RowDelimiter = CsvGeneratorBase.PROP_ROWDELIMITER_DEFAULT;
        public const string dateTimeFormat = GeneratorTransformConsts.PROP_DATETIME_FORMAT_DEFAULT;
        public const string rootElement = XmlConsts.PROP_ROOT_ELEMENT_DEFAULT;
    }

    /// <summary>
    /// The page's names for an input's dataset id property and the runtime connection.
    /// </summary>
    public static class MapProp
    {
        public const string Map_Input_Id = "INPUT ID";
        public const string ConnectionSection = GeneratorTransformConsts.PROP_RUNTIMECONNECTION;
        public const string ConnectionName = GeneratorTransformConsts.PROP_RUNTIMECONNECTION_DESC;
    }
}
