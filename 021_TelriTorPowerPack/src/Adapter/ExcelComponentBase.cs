/*
 * Builds on SqlDataComponentBase to give Excel source and destination components their
 * Excel-specific custom properties, and turns the values of those properties into an
 * ExcelDataRequest. CreateDefaultProperties registers one property set for SourceAdapter and
 * another for every other component type, taking names, descriptions and defaults from
 * ExcelConsts. LoadRequestInfo then replaces SqlRequest with a new ExcelDataRequest, copies each
 * property into it and finally hands over to the base class's source or destination loading.
 * ExcelRequest is only a typed view of that shared SqlRequest field, so it reflects whatever
 * LoadRequestInfo last stored.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.Data;
using TelriTor.Office.Excel;

namespace TelriTor.PowerPack.Adapter
{
    public class ExcelComponentBase : SqlDataComponentBase
    {
        /// <summary>
        /// The file version setting, which the Excel connection holds.
        /// </summary>
        protected const string PROP_FILE_VERSION = ExcelConnection.PROP_EXCEL_VERSION;

        /// <summary>
        /// Subclasses choose only the name, component type, batch size default and description, and
        /// supportExtMeta; the other three base flags are fixed here as true, true and false.
        /// </summary>
        protected ExcelComponentBase(string className, ComponentType componentType, int batchSizeDefault, string batchSizeDesc, bool supportExtMeta) :
            base(className, componentType, true, true, supportExtMeta, false, batchSizeDefault, batchSizeDesc)
        {
        }

        /// <summary>
        /// Casts on every read instead of caching, so it always follows SqlRequest; if SqlRequest
        /// holds a request of another type the cast throws InvalidCastException, and a null
        /// SqlRequest yields null.
        /// </summary>
        protected ExcelDataRequest ExcelRequest => (ExcelDataRequest)SqlRequest;

        /// <summary>
        /// Replaces the description for two properties and passes every other one through
        /// unchanged. The version text is a literal with the same wording as
        /// ExcelConsts.PROP_EXCEL_VERSION_DESC, not a reference to it, so editing one leaves the
        /// other as it was; the table name text gets ". " appended.
        /// </summary>
        protected override string GetPropertyDesc(string propname, string desc)
        {
            if (propname == PROP_FILE_VERSION) return "File version for excel. Default value is 2007 (e.g. xlsx format of Excel 2007) which supports more than 65000 rows and many new features. If you need backward compatibility for some reason then use 2003 format. Valid options are 2003, 2007, 2010 or 2013";
            if (propname == PROP_TABLENAME) return ExcelConsts.PROP_TABLENAME_DESC + ". ";
            return desc;
        }

        protected override void CreateDefaultProperties()
        {
            // The base registration runs first, and the Excel properties below are added after it.
            base.CreateDefaultProperties();


            // Sources get seven properties, among them SkipRows and RangeEndCell; any other type,
            // destinations included, gets ten write-related ones. Headerless and RangeStartCell
            // appear in both sets.
            if (ComponentType == ComponentType.SourceAdapter)
            {
                IDTSCustomProperty100 propFormatValues = CreatePropertySafe(ExcelConsts.PROP_FORMAT_ALL_COLUMNS, ExcelConsts.PROP_FORMAT_ALL_COLUMNS_DESC, ExcelConsts.PROP_FORMAT_ALL_COLUMNS_DEFAULT, "", true);
                IDTSCustomProperty100 propSkipRows = CreatePropertySafe(ExcelConsts.PROP_SKIPROWS, ExcelConsts.PROP_SKIPROWS_DESC, ExcelConsts.PROP_SKIPROWS_DEFAULT, "", true);
                IDTSCustomProperty100 propSearchStringForTabSelect = CreatePropertySafe(ExcelConsts.PROP_SEARCH_STRING_FOR_TAB_SELECT, ExcelConsts.PROP_SEARCH_STRING_FOR_TAB_SELECT_DESC, ExcelConsts.PROP_SEARCH_STRING_FOR_TAB_SELECT_DEFAULT, "", true);
                IDTSCustomProperty100 propHeaderless = CreatePropertySafe(ExcelConsts.PROP_HEADERLESS, ExcelConsts.PROP_HEADERLESS_DESC, ExcelConsts.PROP_HEADERLESS_DEFAULT, "", true);
                IDTSCustomProperty100 propFormattedColumns = CreatePropertySafe(ExcelConsts.PROP_FORMATTED_COLUMNS, ExcelConsts.PROP_FORMATTED_COLUMNS_DESC, ExcelConsts.PROP_FORMATTED_COLUMNS_DEFAULT, "", true);
                IDTSCustomProperty100 propRangeStart = CreatePropertySafe(ExcelConsts.PROP_RANGE_START_CELL, ExcelConsts.PROP_RANGE_START_CELL_DESC, ExcelConsts.PROP_RANGE_START_CELL_DEFAULT, "", true);
                IDTSCustomProperty100 propRangeEnd = CreatePropertySafe(ExcelConsts.PROP_RANGE_END_CELL, ExcelConsts.PROP_RANGE_END_CELL_DESC, ExcelConsts.PROP_RANGE_END_CELL_DEFAULT, "", true);
            }
            else
            {
                IDTSCustomProperty100 propHeaderless = CreatePropertySafe(ExcelConsts.PROP_HEADERLESS, ExcelConsts.PROP_HEADERLESS_DESC, ExcelConsts.PROP_HEADERLESS_DEFAULT, "", true);
                IDTSCustomProperty100 propTreatValueAsFormula = CreatePropertySafe(ExcelConsts.PROP_TREAT_VALUE_AS_FORMULA, ExcelConsts.PROP_TREAT_VALUE_AS_FORMULA_DESC, ExcelConsts.PROP_TREAT_VALUE_AS_FORMULA_DEFAULT, "", true);
                IDTSCustomProperty100 propRangeStart = CreatePropertySafe(ExcelConsts.PROP_RANGE_START_CELL, ExcelConsts.PROP_RANGE_START_CELL_DESC, ExcelConsts.PROP_RANGE_START_CELL_DEFAULT, "", true);
                IDTSCustomProperty100 propAppend = CreatePropertySafe(ExcelConsts.PROP_APPEND, ExcelConsts.PROP_APPEND_DESC, ExcelConsts.PROP_APPEND_DEFAULT, "", true);
                IDTSCustomProperty100 propAutoAdjustSheet = CreatePropertySafe(ExcelConsts.PROP_RANGE_TO_CLEAR_BEFORE_WRITE, ExcelConsts.PROP_RANGE_TO_CLEAR_BEFORE_WRITE_DESC, ExcelConsts.PROP_RANGE_TO_CLEAR_BEFORE_WRITE_DEFAULT, "", true);
                IDTSCustomProperty100 propOverwrite = CreatePropertySafe(ExcelConsts.PROP_OVERWRITE, ExcelConsts.PROP_OVERWRITE_DESC, ExcelConsts.PROP_OVERWRITE_DEFAULT, "", true);
                IDTSCustomProperty100 propClearSheet = CreatePropertySafe(ExcelConsts.PROP_CLEAR_TARGET_SHEET, ExcelConsts.PROP_CLEAR_TARGET_SHEET_DESC, ExcelConsts.PROP_CLEAR_TARGET_SHEET_DEFAULT, "", true);
                IDTSCustomProperty100 propPreserveFormatting = CreatePropertySafe(ExcelConsts.PROP_PRESERVE_FORMAT, ExcelConsts.PROP_PRESERVE_FORMAT_DESC, ExcelConsts.PROP_PRESERVE_FORMAT_DEFAULT, "", true);
                // The date and date-time descriptions are each followed by the shared extra text
                // about the single-dot setting and PreserveFormatting.
                IDTSCustomProperty100 propDateFormat = CreatePropertySafe(ExcelConsts.PROP_DATE_FORMAT, ExcelConsts.PROP_DATE_FORMAT_DESC + ExcelConsts.PROP_DATETIME_FORMAT_EXTRA_DESC, ExcelConsts.PROP_DATE_FORMAT_DEFAULT, "", true);
                IDTSCustomProperty100 propDateTimeFormat = CreatePropertySafe(ExcelConsts.PROP_DATETIME_FORMAT, ExcelConsts.PROP_DATETIME_FORMAT_DESC + ExcelConsts.PROP_DATETIME_FORMAT_EXTRA_DESC, ExcelConsts.PROP_DATETIME_FORMAT_DEFAULT, "", true);

            }
        }

        protected void LoadRequestInfo()
        {
            // A new request is created on each call, so values from an earlier call never carry
            // over.
            SqlRequest = new ExcelDataRequest();
            // IsWrite is true only for DestinationAdapter, and WriteMode is set to ClearAndInsert
            // regardless of any property.
            ExcelRequest.IsWrite = (ComponentType == ComponentType.DestinationAdapter);
            ExcelRequest.WriteMode = SqlDataWriteMode.ClearAndInsert;


            // Every Excel setting is read for both component types, including those whose property
            // is registered only for the other type; each call supplies its own fallback value.
            ExcelRequest.FormatValues = GetProperty(ExcelConsts.PROP_FORMAT_ALL_COLUMNS, false);
            ExcelRequest.SkipRows = GetProperty(ExcelConsts.PROP_SKIPROWS, 0);
            ExcelRequest.SearchStringForTabSelect = GetProperty(ExcelConsts.PROP_SEARCH_STRING_FOR_TAB_SELECT, "");
            ExcelRequest.HeaderLess=GetProperty(ExcelConsts.PROP_HEADERLESS, false);
            ExcelRequest.FormattedColumns = GetProperty(ExcelConsts.PROP_FORMATTED_COLUMNS, "");
            ExcelRequest.TreatValueAsFormula=GetProperty(ExcelConsts.PROP_TREAT_VALUE_AS_FORMULA, false);
            ExcelRequest.RangeStartCell = GetProperty(ExcelConsts.PROP_RANGE_START_CELL, "");
            ExcelRequest.RangeEndCell = GetProperty(ExcelConsts.PROP_RANGE_END_CELL, "");
            ExcelRequest.RangeToClearBeforeWrite = GetProperty(ExcelConsts.PROP_RANGE_TO_CLEAR_BEFORE_WRITE, "");
            ExcelRequest.PreserveTargetFormat= GetProperty(ExcelConsts.PROP_PRESERVE_FORMAT, false);

            // Its fallback is true, matching PROP_CLEAR_TARGET_SHEET_DEFAULT, while the other
            // boolean fallbacks in this method are false.
            ExcelRequest.ClearTargetSheetBeforeWrite = GetProperty(ExcelConsts.PROP_CLEAR_TARGET_SHEET, true);

            ExcelRequest.Append =GetProperty(ExcelConsts.PROP_APPEND, false);
            ExcelRequest.Overwrite =GetProperty(ExcelConsts.PROP_OVERWRITE, false);
            ExcelRequest.DateFormat = GetProperty(ExcelConsts.PROP_DATE_FORMAT, ExcelConsts.PROP_DATE_FORMAT_DEFAULT);
            ExcelRequest.DateTimeFormat = GetProperty(ExcelConsts.PROP_DATETIME_FORMAT, ExcelConsts.PROP_DATETIME_FORMAT_DEFAULT);
            
            // Runs only after all Excel fields are set; any type other than SourceAdapter takes
            // the destination branch.
            if (ComponentType == ComponentType.SourceAdapter)
                LoadSqlRequestInfoForSource();
            else
                LoadSqlRequestInfoForDestination();
        }
    }
}
