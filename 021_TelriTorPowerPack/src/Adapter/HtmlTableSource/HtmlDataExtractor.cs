/*
 * Reads each configured address in turn (or a raw HTML string), turns its table into rows through
 * HtmlTableHelper, and pushes each cell out through the callbacks on HtmlDataExtractArgs. Process
 * sets the output and available column lists for each address and clears the shared name lookup
 * fields. ProcessRows then maps every output column to a position in the fetched row. It does this
 * by position, or by external name through the lookup that
 * RebuildAvailColuInfoNameLookupIfRequired builds lazily on the first row.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.Common.Ssis;

using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.HtmlTableSource
{
    public class HtmlDataExtractor
    {

        public HtmlDataExtractor()
        {

        }

        /// <summary>
        /// Reset for each address, so after Process it holds the row count of the last address
        /// handled, including rows removed for errors.
        /// </summary>
        public int RowsProcessed { get; set; }

        public void Process(HtmlDataExtractArgs args)
        {
            RowsProcessed = 0;
            

            bool isOutputFailed = false;

            // One client and one retry counter serve all addresses; retryCount is passed by ref,
            // so retries used on earlier addresses carry over to later ones.
            WebClient client = new WebClient();
            int retryCount = 0;
            foreach (string url in args.Settings.UrlList)
            {
                
                RowsProcessed = 0;
                if (args.Settings.TreatInputAsHtmlString)
                {
                    args.Logger.FireInfo("Parsing HTML String...");
                }
                else
                {
                    args.Logger.FireInfo("Fetching Url " + url);
                }

                List<IColumnInfo> newCols;

                bool decodeHtmlSpecial = true;
                List<List<object>> rowData =
                    HtmlTableHelper.GetTableData(url, client, args.Settings, args.Settings.FetchMetadata, decodeHtmlSpecial, out newCols, ref retryCount);

                // The first address fixes the output layout and reports it once through
                // SetMetadata; later addresses only replace the available columns, which are then
                // matched to that fixed layout by name.
                if (args.OutColInfos == null)
                {
                    args.OutColInfos = newCols;
                    args.AvailableColuInfos = newCols;
                    if (args.SetMetadata != null) args.SetMetadata(newCols);
                }
                else
                {
                    args.AvailableColuInfos = newCols;
                }
                // Clearing both fields makes the lookup get rebuilt against this address's columns
                // on its first row.
                _availColInfosLookup = null;
                _availColInfosLookupRebuildDone = false;


                ProcessRows(args, rowData, ref isOutputFailed);

                // Limit is checked only between addresses and against the current address's count,
                // so every row of an address is emitted before stopping.
                if (args.Settings.Limit > 0)
                    if (RowsProcessed >= args.Settings.Limit)
                        break;
            }

            if (args.BufferSetEndOfRowset != null)
                args.BufferSetEndOfRowset();

        }

        private void ProcessRows(HtmlDataExtractArgs e, List<List<object>> rowData, ref bool isOutputFailed)
        {
            // Maps each output column whose name ends in the links or images suffix to the index
            // of the output column whose external name matches without that suffix, or to -1 if
            // none does; a repeated name makes Add throw.
            Dictionary<string, int> extColMap = new Dictionary<string, int>();

            if (e.Settings.ExtractLinks)
            {
                for (int i = 0; i < e.OutColInfos.Count; i++)
                {
                    ColumnInfoBaseGeneric ci = (ColumnInfoBaseGeneric)e.OutColInfos[i];
                    string extSuffix = string.Empty;
                    if (ci.Name.EndsWith(HtmlTableHelper.EXT_LINKS_COL_SUFFIX) || ci.Name.EndsWith(HtmlTableHelper.EXT_IMAGES_COL_SUFFIX))
                        extSuffix = HtmlTableHelper.EXT_LINKS_COL_SUFFIX;

                    if (ci.Name.EndsWith(HtmlTableHelper.EXT_IMAGES_COL_SUFFIX))
                        extSuffix = HtmlTableHelper.EXT_IMAGES_COL_SUFFIX;

                    if (extSuffix.Length > 0)
                    {
                        int idx = e.OutColInfos.FindIndex(delegate(IColumnInfo ci2) { return ci2.ExternalColumnName == ci.ExternalColumnName.Replace(extSuffix, ""); });
                        extColMap.Add(ci.Name, idx);
                    }
                }
            }


            foreach (List<object> row in rowData)
            {
                // BufferAddRow and SetBufferValue are called with no null check, so both callbacks
                // must be set before rows are processed.
                e.BufferAddRow();

                int errorCol = 0;
                ColumnInfoBaseGeneric c = null;
                // Row of values
                for (int i = 0; i < e.OutColInfos.Count; i++)
                {
                    c = (ColumnInfoBaseGeneric)e.OutColInfos[i];

                    int posMetadata = GetIndexForExpectedColIndex(e, c, i);
                    object v = null;
                    if (posMetadata >= 0)
                        v = GetIndexValByExpectedColIndex(e, null, null, c, extColMap, row, posMetadata);


                    string sv = null;
                    if (v != null)
                    {
                        if (e.Settings.TrimWhiteSpaces)
                        {
                            if (v is string) v = ((string)v).Trim();
                        }
                    }

                    // For non-string columns, a blank or whitespace-only value becomes null, so
                    // the buffer receives a null rather than empty text it would have to convert.
                    if (!SsisCommonUtil.IsStringDataType(c.DataTypeBase))
                    {
                        if (v != null)
                        {
                            if (sv == null) sv = v.ToString();
                            if (sv.Length <= 0 || sv.Trim().Length == 0) v = null;
                        }
                    }
                    else
                    {
                        if (e.Settings.TrimWhiteSpaces)
                            if (v != null) v = v.ToString().Trim();
                    }

                    try
                    {
                        e.SetBufferValue(c, v);
                    }
                    catch (Exception EX)
                    {
                        // The handler returns the updated error count; with no handler the
                        // exception is dropped and the row is kept with that column left unset.
                        if (e.HandleErrorForOutput != null)
                        {
                            errorCol = e.HandleErrorForOutput((ColumnInfoBase)c, errorCol, EX, v, ref isOutputFailed);
                        }
                    }

                }

                // A row with any failed column is removed when a removal callback exists, but it
                // is still counted below.
                if (errorCol > 0)
                    if (e.BufferRemoveRow != null) e.BufferRemoveRow();

                RowsProcessed++;
            }
        }

        /// <summary>
        /// Returns the output position itself when no available columns are known or their layout
        /// matches the output. Otherwise it returns the index found by external name, or -1 when
        /// that name is absent, which leaves the value null.
        /// </summary>
        private int GetIndexForExpectedColIndex(HtmlDataExtractArgs e, IColumnInfo col, int colIndex)
        {
            if (e.AvailableColuInfos == null) return colIndex;

            RebuildAvailColuInfoNameLookupIfRequired(e);

            if (_availColInfosLookup != null)
            {
                int val = -1;
                if (_availColInfosLookup.TryGetValue(col.ExternalColumnName, out val))
                    return val;
                else
                {
                    return -1;
                }
            }
            else
                return colIndex;
        }

        Dictionary<string, int> _availColInfosLookup = null;
        bool _availColInfosLookupRebuildDone = false;
        /// <summary>
        /// Built once per address, from the columns available for that address.
        /// </summary>
        private void RebuildAvailColuInfoNameLookupIfRequired(HtmlDataExtractArgs e)
        {
            // The done flag stops a matching layout, where the lookup stays null, from being
            // checked again on every row.
            if (_availColInfosLookupRebuildDone || _availColInfosLookup != null) return;
            if (e.AvailableColuInfos != null)
            {

                if (e.AvailableColuInfos.Count != e.OutColInfos.Count || !IsSameCol(e))
                {
                    _availColInfosLookup = new Dictionary<string, int>();
                    int idx = 0;
                    foreach (IColumnInfo col in e.AvailableColuInfos)
                    {
                        _availColInfosLookup.Add(col.Name, idx);
                        idx++;
                    }
                }
            }
            _availColInfosLookupRebuildDone = true;

        }

        /// <summary>
        /// Joins the external names of each list with a trailing ~ and compares the strings, so
        /// order matters: A,B gives "A~B~" while B,A gives "B~A~".
        /// </summary>
        private bool IsSameCol(HtmlDataExtractArgs e)
        {
            string s = "";
            foreach (IColumnInfo ci in e.OutColInfos)
                s += ci.ExternalColumnName + "~";

            string s1 = "";
            foreach (IColumnInfo ci in e.AvailableColuInfos)
                s1 += ci.ExternalColumnName + "~";

            return s == s1;
        }

        /// <summary>
        /// Returns the cell at posMetadata, or null when the row is shorter, e.g. a row of three
        /// cells asked for position 3.
        /// </summary>
        private object GetIndexValByExpectedColIndex(HtmlDataExtractArgs e, List<List<object>> parentArrayRows, List<List<object>> arrayRows, ColumnInfoBaseGeneric col, Dictionary<string, int> extColMap, List<object> row, int posMetadata)
        {
            //Wrong column attempted to read (mostly when using sp which does not return all columns)
            if (posMetadata > row.Count - 1) return null;


            if (posMetadata < row.Count) return row[posMetadata];
            return null;
        }

    }
}
