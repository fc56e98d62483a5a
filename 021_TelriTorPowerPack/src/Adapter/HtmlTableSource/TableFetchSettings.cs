/*
 * Holds the options for one HTML table extraction: which addresses or raw HTML to read, which
 * table and rows to take, and how to clean and extend the values. UrlList, RowXPath, CellXPath,
 * SkipRowsIncludingHeader and ExtraColumnsLookup are derived rather than stored, so they follow
 * the fields they read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelriTor.Common;

using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.HtmlTableSource
{
    public class TableFetchSettings
    {
        public bool AddStandardColumns = true;
        public bool HasHeaderRow = true;
        public int HeaderRowNumber = 1;
        public bool FetchMetadata = false;
        public string UrlListStr = "https://telritor.com/products/ssis-powerpack/examples/localfile.html";
        public int Limit = 0;
        public int TableNumber = 1;
        public string TableCssClass = "";
        public string TableXPath = "";
        public string CharacterSet = null;
        Dictionary<string, string> _extraColumnsLookup;

        /// <summary>
        /// Null until ExtraColumns is first assigned; each assignment rebuilds it.
        /// </summary>
        public Dictionary<string, string> ExtraColumnsLookup
        {
            get { return _extraColumnsLookup; }
        }

        public int MaxGuessRows = 200;

        string _extraColumns;
        public string ExtraColumns
        {
            get
            {
                return _extraColumns;
            }
            set
            {
                _extraColumns = value;
                SetColumnLookup(value);
            }
        }

        private void SetColumnLookup(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                _extraColumnsLookup = new Dictionary<string, string>();
                return;
            }

            // Non-empty text is parsed by CommonUtil.GetKeyValueLookup, with "!" and "=" passed as
            // separators.
            _extraColumnsLookup = CommonUtil.GetKeyValueLookup(value, "!", "=", true, true, false, null, true, false, false, false, false, null);
        }
        
        const string DEFAULT_HTML_TABLE_ROW_XPATH = "./tr | ./thead/tr | ./tfoot/tr | ./tbody/tr";
        string _rowXPath;
        public string RowXPath
        {
            // A custom row XPath applies only when it is set and TableExtractType is
            // ByXPathCustom; otherwise rows are taken directly under the table and under its
            // thead, tfoot and tbody.
            get { if (!string.IsNullOrEmpty(_rowXPath) && this.TableExtractType == TableExtractType.ByXPathCustom) return _rowXPath; return DEFAULT_HTML_TABLE_ROW_XPATH; }
            set { _rowXPath = value; }
        }
        
        const string DEFAULT_HTML_TABLE_CELL_XPATH = "./td | ./th";
        string _cellXPath;
        public string CellXPath
        {
            // Follows the same rule as RowXPath; the default takes the td and th cells of each
            // row.
            get { if (!string.IsNullOrEmpty(_cellXPath) && this.TableExtractType == TableExtractType.ByXPathCustom) return _cellXPath; return DEFAULT_HTML_TABLE_CELL_XPATH; }
            set { _cellXPath = value; }
        }

        public int SkipRowsTop = 0;
        public int SkipRowsBottom = 0;
        /// <summary>
        /// With a header at row 1 and SkipRowsTop 2 this gives 3; without a header it is just
        /// SkipRowsTop.
        /// </summary>
        public int SkipRowsIncludingHeader { get { if (!HasHeaderRow) return SkipRowsTop; else return HeaderRowNumber + SkipRowsTop; } }

        public TableExtractType TableExtractType;
        public bool TreatInputAsHtmlString = false;

        public List<string> UrlList
        {
            get
            {
                // Raw HTML is returned as a single entry, so separator characters inside it are
                // not split.
                if(TreatInputAsHtmlString) return new List<string>() { UrlListStr };

                // Addresses are split on semicolon, comma or pipe with empty parts dropped, so
                // "a;b,,c" gives a, b and c; empty text gives null.
                if (!string.IsNullOrEmpty(UrlListStr))
                    return UrlListStr.Split(";,|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList();
                else
                    return null;
            }
        }

        public bool EnableGroupDetection;

        public bool DoNotFailWhenExprYieldsNoResult;

        bool _trimWhiteSpaces;
        public bool TrimWhiteSpaces
        {
            get
            {
                return _trimWhiteSpaces;
            }
            set { _trimWhiteSpaces = value; }
        }

        public bool ExtractLinks;
        public bool ExtractImages;
        public int MaxLinksPerColumn;
        public int MaxImagesPerColumn;
    }
}
