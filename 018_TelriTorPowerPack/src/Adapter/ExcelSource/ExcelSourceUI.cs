/*
 * Supplies the design-time editor for the Excel source, together with the Excel-specific settings
 * it keeps on the component. Initialization, Edit and the debug form follow the same path as the
 * sibling source editors: both entry points end in GetDebugForm, which passes GetPages to
 * InitForm. GetObject reads seven custom properties from the component metadata into an
 * ExcelSourceProperties object, and SetObject writes the same seven back. The two methods must
 * therefore use the same property names, or a setting saved by one will not be read by the other.
 * CreateDataRequest turns such a settings object into a new ExcelDataRequest.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Pipeline.Design;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.Common.Log;
using TelriTor.Office.Excel;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;
using TelriTor.PowerPack.SqlData;
using Action = System.Action;
using Connections = Microsoft.SqlServer.Dts.Runtime.Connections;

namespace TelriTor.PowerPack.Adapter.ExcelSource {

    public class ExcelSourceUI : SqlDataSourceUIBase, IDtsComponentUI, IUITesting, ISupportExamples, ISupportMetaScanOptions, ISupportCustomProps {

        public ExcelSourceUI() { }

        public void Delete(IWin32Window parentWindow) { }
        public void Help(IWin32Window parentWindow) { }

        public void Initialize(IDTSComponentMetaData100 meta, IServiceProvider serviceProvider    ){
            base.InitializeInternal(meta, serviceProvider, null, null, "ExcelSource", false);
        }

        public System.Windows.Forms.Form InitializeDebug(TaskHost host, IDTSComponentMetaData100 meta, IServiceProvider serviceProvider,
            Connections connections, Variables variables)
        {
            base.InitializeInternal(meta, serviceProvider, connections, variables, "ExcelSource", false);
            return GetDebugForm(true);
        }
        
        //Just call main  Initialize. dont use the visual wizard when adding object. 
        public void New(IWin32Window parentWindow)    {  }

        //This gets called when you right click and select "Edit" Option
        public Boolean Edit (IWin32Window parentWindow, Variables variables, Connections connections)
        {
            return base.Edit(parentWindow, variables, connections, GetDebugForm);
        }
        
        private Form GetDebugForm(bool debugMode)
        {
            return base.InitForm(this, GetPages, "Excel Source Debug", "Read/write data from/to Excel file", "Excel", "excelSourcePage", debugMode, DefaultWidth+350,DefaultHeight+130);
        }

        //This Function prepares all pages which you will see when editing this component
        private List<PowerPack.Controls.IDTSPage> GetPages()
        {
            return GetPages("Excel", SqlDataAccessMode.Table, 2000, false, false, true, null, 3000);
        }

        public void ResetExamples(object ui) { }
        
        /// <summary>
        /// This accepts any object. Anything that is not an ExcelSourceProperties, null included,
        /// yields a request that keeps its own defaults.
        /// </summary>
        public override SqlDataRequest CreateDataRequest(object initObject)
        {
            var req = new ExcelDataRequest();

            var props = initObject as ExcelSourceProperties;

            if (props != null)
            {
                // The property names differ between the two types: FormatAllColumns maps to
                // FormatValues and Headerless maps to HeaderLess. A rename on either side must
                // therefore be made here as well.
                req.SkipRows = props.SkipRows;
                req.FormatValues = props.FormatAllColumns;
                req.FormattedColumns = props.FormattedColumns;

                req.RangeStartCell = props.RangeStartCell;
                req.RangeEndCell = props.RangeEndCell;

                req.HeaderLess = props.Headerless;
                req.SearchStringForTabSelect = props.SearchStringForTabSelect;
            }

            return req;
        }
        
        public List<ExampleInfo> GetExamples(object ui) { return new ExcelExamples().GetExamples(); }

        public MetaDataScanMode GetDefaultScanMode()
        {
            return MetaDataScanMode.MetaDataProvider;
        }

        public object GetObject()
        {
            // With no metadata, a blank object is returned whose strings are null and SkipRows is
            // 0. This differs from the empty-string defaults used below once metadata exists.
            if (Metadata == null) return new ExcelSourceProperties();

            var o = new ExcelSourceProperties();
            var cp = Metadata.CustomPropertyCollection;

            // Each third argument is the fallback value for that property. The names read here
            // must match the ones SetObject writes.
            o.Headerless = SsisHelper.GetPropertyValue(cp, "Headerless", false);
            o.FormatAllColumns = SsisHelper.GetPropertyValue(cp, "FormatAllColumns", false);
            o.FormattedColumns = SsisHelper.GetPropertyValue(cp, "FormattedColumns", "");
            o.RangeStartCell = SsisHelper.GetPropertyValue(cp, "RangeStartCell", "");
            o.RangeEndCell = SsisHelper.GetPropertyValue(cp, "RangeEndCell", "");
            o.SkipRows = SsisHelper.GetPropertyValue(cp, "SkipRows", 0);
            o.SearchStringForTabSelect = SsisHelper.GetPropertyValue(cp, "SearchStringForTabSelect", "");
            
            return o;
        }
        
        public void SetObject(object o)
        {
            // Null and wrong-typed objects are rejected before any property is touched, so a bad
            // call leaves the metadata unchanged.
            if (o == null) throw new Exception("Object can't be null");

            var prop = o as ExcelSourceProperties;
            if (prop == null)
                throw new Exception($"Invalid Object Type: {o.GetType().Name}");

            // Metadata must already be set, because it is read here without the null check that
            // GetObject makes.
            var cp = Metadata.CustomPropertyCollection;

            SsisHelper.SetPropertySafe("Headerless", prop.Headerless, cp);
            SsisHelper.SetPropertySafe("FormatAllColumns", prop.FormatAllColumns, cp);
            SsisHelper.SetPropertySafe("FormattedColumns", prop.FormattedColumns, cp);
            SsisHelper.SetPropertySafe("RangeStartCell", prop.RangeStartCell, cp);
            SsisHelper.SetPropertySafe("RangeEndCell", prop.RangeEndCell, cp);
            SsisHelper.SetPropertySafe("SkipRows", prop.SkipRows, cp);
            SsisHelper.SetPropertySafe("SearchStringForTabSelect", prop.SearchStringForTabSelect, cp);
        }

    }

    /// <summary>
    /// Holds the Excel-specific settings edited in the designer. Each Description attribute
    /// supplies the help text that a property grid shows for that property. GetObject and SetObject
    /// move these values to and from the component's custom properties of the same names.
    /// </summary>
    public class ExcelSourceProperties
    {
        [Description("Data has no header row to indicate column names")]
        public bool Headerless { get; set; }

        [Description("Output all columns as per excel formatting")]
        public bool FormatAllColumns { get; set; }

        /// <summary>
        /// This is kept as one string and is not split here.
        /// </summary>
        [Description("List of column(s) which needs to be formatted according to excel format. Multiple columns must be separated by vertical bar (e.g. BirthDate|Amount|Age) ")]
        public string FormattedColumns { get; set; }

        [Description("Range start address for data read/write. Address must be excel cell address (e.g. A1)")]
        public string RangeStartCell { get; set; }

        [Description("Range end address for data read/write. Address must be excel cell address (e.g. A1)")]
        public string RangeEndCell { get; set; }

        /// <summary>
        /// This defaults to 0 both for a new object and when the custom property is read by
        /// GetObject.
        /// </summary>
        [Description("Total number of rows which needs to be skipped (After header)")]
        public int SkipRows { get; set; }

        [Description("Data to search for Sheet selection (enter static string or regular expression with suffix --regex to search for). " +
                     "To use this property you need to set table name with --regex suffix (e.g. Sales(\\w+)--regex) " +
                     "and out of all those Sheets it will select only those sheets for data read which has search string found. " +
                     "To search for string in all sheets you can use (.*)--regex as Table name. "+
                     "You can enter static string to search for (e.g. \"SALES ORDERS-2023\") or use Regular expression in the search string e.g. \"SALES ORDERS-(\\d+)--regex\". "+
                     "This property is useful when you dont know Sheet name but you have idea what data you want to look for somewhere in all tabs."
            )]
        public string SearchStringForTabSelect { get; set; }
    }
}
