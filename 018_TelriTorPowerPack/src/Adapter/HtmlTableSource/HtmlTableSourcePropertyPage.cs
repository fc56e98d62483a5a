using System.Data;
using TelriTor.Common;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;

namespace TelriTor.PowerPack.Adapter.HtmlTableSource
{
    /// <summary>
    /// Written from HtmlTableSourceUI, which creates it: the HTML Table Source's settings (access
    /// mode with its direct value or variable, table extract method with its number, class or
    /// XPaths, header row, rows to skip, max rows, links and images, trimming, character set) on
    /// SourcePropertyPageBase; its preview is Args.GetPreviewDataFunc of the fetch settings the
    /// values shown give, read as the source reads its own.
    /// </summary>
    public class HtmlTableSourcePropertyPage : SourcePropertyPageBase
    {
        public readonly HtmlTablePropertyPageArg Args;

        /// <summary>
        /// Of args, only ReinitializeMetadataOnSave reaches the base; the rest is kept in Args.
        /// </summary>
        public HtmlTableSourcePropertyPage(UIBase ui, HtmlTablePropertyPageArg args)
            : base(ui, null, null, null, null, args.ReinitializeMetadataOnSave)
        {
            Args = args;
        }

        protected override DataTable GetPreviewData(int maxRows)
        {
            // In variable mode the URL list is the variable's value cast to string. A non-string
            // value throws InvalidCastException, and a null one stays null.
            string urls = Value(Consts.PROP_URL_ACCESSMODE, Consts.PROP_URL_ACCESSMODE_DEFAULT) == ValueAccessMode.Variable
                ? (string)ReadVariable(Value(Consts.PROP_URL_VARIABLE, Consts.PROP_URL_VARIABLE_DEFAULT))
                : Value(Consts.PROP_URL_DIRECT_VALUE, Consts.PROP_URL_DIRECT_VALUE_DEFAULT);
            // Max rows narrows the preview only when positive and below maxRows. With maxRows 100,
            // limit 50 gives 50, while limit 0 or 500 gives 100.
            int limit = Value(Consts.PROP_MAX_ROWS, Consts.PROP_MAX_ROWS_DEFAULT);
            // Each setting is read with its default, so a property the component lacks still
            // yields a value.
            return Args.GetPreviewDataFunc(new TableFetchSettings
            {
                FetchMetadata = true,
                TreatInputAsHtmlString = Value(Consts.PROP_TREAT_INPUT_AS_HTML_STRING, Consts.PROP_TREAT_INPUT_AS_HTML_STRING_DEFAULT),
                UrlListStr = ReplacePlaceHolders(urls),
                TableExtractType = Value(Consts.PROP_TABLE_EXTRACT_METHOD, Consts.PROP_TABLE_EXTRACT_METHOD_DEFAULT),
                MaxGuessRows = Value(Consts.PROP_MAX_GUESSROWS, Consts.PROP_MAX_GUESSROWS_DEFAULT),
                TableNumber = Value(Consts.PROP_TABLE_NUMBER, Consts.PROP_TABLE_NUMBER_DEFAULT),
                TableCssClass = Value(Consts.PROP_TABLE_CSS_CLASS, Consts.PROP_TABLE_CSS_CLASS_DEFAULT),
                TableXPath = Value(Consts.PROP_TABLE_XPATH, Consts.PROP_TABLE_XPATH_DEFAULT),
                RowXPath = Value(Consts.PROP_ROW_XPATH, Consts.PROP_ROW_XPATH_DEFAULT),
                CellXPath = Value(Consts.PROP_CELL_XPATH, Consts.PROP_CELL_XPATH_DEFAULT),
                ExtraColumns = Value(Consts.PROP_EXTRA_COLUMNS, Consts.PROP_EXTRA_COLUMNS_DEFAULT),
                HasHeaderRow = Value(Consts.PROP_HAS_HEADER_ROW, Consts.PROP_HAS_HEADER_ROW_DEFAULT),
                HeaderRowNumber = Value(Consts.PROP_HEADER_ROW_NUMBER, Consts.PROP_HEADER_ROW_NUMBER_DEFAULT),
                SkipRowsTop = Value(Consts.PROP_SKIP_ROWS_TOP, Consts.PROP_SKIP_ROWS_TOP_DEFAULT),
                SkipRowsBottom = Value(Consts.PROP_SKIP_ROWS_BOTTOM, Consts.PROP_SKIP_ROWS_BOTTOM_DEFAULT),
                ExtractLinks = Value(Consts.PROP_OUTPUT_LINKS, Consts.PROP_OUTPUT_LINKS_DEFAULT),
                ExtractImages = Value(Consts.PROP_OUTPUT_IMAGES, Consts.PROP_OUTPUT_IMAGES_DEFAULT),
                MaxLinksPerColumn = Value(Consts.PROP_MAX_LINKS, Consts.PROP_MAX_LINKS_DEFAULT),
                MaxImagesPerColumn = Value(Consts.PROP_MAX_IMAGES, Consts.PROP_MAX_IMAGES_DEFAULT),
                TrimWhiteSpaces = Value(Consts.PROP_TRIM_WHITESPACES, Consts.PROP_TRIM_WHITESPACES_DEFAULT),
                EnableGroupDetection = Value(Consts.PROP_ENABLE_GROUP_DETECT, Consts.PROP_ENABLE_GROUP_DETECT_DEFAULT),
                Limit = limit > 0 && limit < maxRows ? limit : maxRows,
                CharacterSet = Value(Consts.PROP_CHARSET, Consts.PROP_CHARSET_DEFAULT),
                DoNotFailWhenExprYieldsNoResult = Value(Consts.PROP_DoNotFailWhenExprYieldsNoResult, Consts.PROP_DoNotFailWhenExprYieldsNoResult_DEFAULT),
            });
        }
    }
}
