using TelriTor.PowerPack.Adapter;

namespace TelriTor.PowerPack.Transform.GeneratorTransform
{
    /// <summary>
    /// Names and messages the generators share; in no part, written from GeneratorTransformBase.
    /// The encoding properties are the file writers' own (FileReaderWriterConsts).
    /// </summary>
    public static class ComponentConst
    {
        public const string PROP_ENCODING = FileReaderWriterConsts.PROP_ENCODING;
        public const string PROP_ENCODING_DESC = FileReaderWriterConsts.PROP_ENCODING_DESC;
        public const string PROP_ENCODING_CODEPAGE = FileReaderWriterConsts.PROP_CHARSET;
        public const string PROP_ENCODING_CODEPAGE_DESC = FileReaderWriterConsts.PROP_CHARSET_DESC;

        /// <summary>
        /// Suffix of an input property that the editor reads and writes (the header / footer
        /// column names); no suffix is known, so the name stands alone.
        /// </summary>
        public const string CONST_ReadWriteProps = "";

        public const string STR_DOCUMENT_HEADER_CAPTION = "Document Header";
        public const string STR_DOCUMENT_FOOTER_CAPTION = "Document Footer";
        public const string STR_ERROR_FileConnectionNotSelected = "No file connection is selected: select a FLATFILE connection for the target file.";
    }
}
