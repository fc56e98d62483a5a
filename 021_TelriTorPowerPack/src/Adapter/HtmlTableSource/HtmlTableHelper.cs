/*
 * Reads HTML tables with HtmlAgilityPack from a URL, a local file, a file pattern or a raw HTML
 * string, and turns them into rows of values plus inferred column metadata. ParseRowsCells works
 * out the input kind and hands each HTML document to ParseRowsCellsFromHtmlString, which finds the
 * table and gathers each row's cell nodes; file-path and extra lookup cells are then appended to
 * those same row lists. ParseHeader derives column names and SSIS data types from the rows, and
 * GetTableData flattens cells into object lists that start with a row number and group name and
 * may end with link and image values. FetchColumnsFromUrl merges metadata across every configured
 * URL, and GetTableDataAsAdoNetTable fills a DataTable through HtmlDataExtractor callbacks. The
 * ref rowsAdded counter carries row numbering and the Limit check across calls that share it.
 */
using HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.ExceptionServices;
using System.Runtime.Remoting.Contexts;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.Common.Ssis;
using TelriTor.Common.Util;
using TelriTor.Common.Web;
using static TelriTor.PowerPack.Adapter.HtmlTableSource.HtmlTableHelper;

namespace TelriTor.PowerPack.Adapter.HtmlTableSource
{
    public static class HtmlTableHelper
    {
        /// <summary>
        /// Int32 column that GetTableData inserts at position 0; its row value is the shared
        /// rowsAdded count, not the row's position within one table.
        /// </summary>
        private const string ROW_NUMBER_ADDED_COLUMN = "_rowNumber";
        /// <summary>
        /// String column inserted at position 1; each row carries the text of the most recent group
        /// heading row seen before it.
        /// </summary>
        private const string GROUP_NAME_ADDED_COLUMN = "_groupName";
        /// <summary>
        /// Column appended to the metadata when a file pattern is read; each row of a file gets a
        /// cell holding that file's path.
        /// </summary>
        private const string FILE_PATH_ADDED_COLUMN = "_filePath";
        // Suffixes of the columns that hold a cell's links and images.
        public const string EXT_LINKS_COL_SUFFIX = "_Links";
        public const string EXT_IMAGES_COL_SUFFIX = "_Images";

        /// <summary>
        /// When direct is true the argument is parsed as HTML itself; otherwise GetHtmlString loads
        /// it first. The result is HtmlAgilityPack's SelectNodes, which gives null rather than an
        /// empty collection when nothing matches.
        /// </summary>
        public static HtmlNodeCollection ExtractHtmlNodes(string urlOrHtml, string xpath,bool direct)
        {
            string html;
            if (direct)
                html = urlOrHtml;
            else
                html = GetHtmlString(urlOrHtml);

            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(html);
            return doc.DocumentNode.SelectNodes(xpath);
        }

        /// <summary>
        /// Checks a file path first and reads the file, then a URI and fetches it over HTTP;
        /// anything else, including null or empty input, comes back unchanged, so a raw HTML string
        /// passes straight through.
        /// </summary>
        private static string GetHtmlString(string urlOrPath, string encodingCharset = null)
        {
            if (string.IsNullOrEmpty(urlOrPath)) return urlOrPath;

            if (WebUtil.IsFilePath(urlOrPath))
            {
                return FileHelper.ReadAllText(urlOrPath, false);
            }

            if (WebUtil.IsUri(urlOrPath))
            {

                HttpRequestInfo requestInfo = new HttpRequestInfo();
                // The response charset is only overridden when the caller passes one; otherwise
                // the HTTP layer keeps its own choice.
                if (encodingCharset != null) requestInfo.ResponseCharset = encodingCharset;

                { requestInfo.SetRequestHeadersRaw("User-Agent: Mozilla/5.0 (Windows NT 6.3; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/51.0.2704.106 Safari/537.36", "\r\n", false, false); }

                return WebUtil.GetResponseText(FileValueAccessMode.ReadWriteToFileOrVariable,
                    urlOrPath, "", "", null, null, requestInfo);
            }

            return urlOrPath;
        }

        /// <summary>
        /// Picks the input kind in a fixed order: TreatInputAsHtmlString wins, then a drive-style
        /// path whose second and third characters are ":\" or ":/", then GetHtmlString for
        /// everything else. For example "C:\in\*.htm" gives "C:\" from Substring(0,3), and if
        /// HasPattern is true it becomes a file list. Each file is parsed as its own document.
        /// Returns one cell-node list per row, with column info set through the out parameter.
        /// </summary>
        private static List<List<HtmlNode>> ParseRowsCells(string url, WebClient wc, TableFetchSettings settings, bool fetchColInfo, bool fetchData, out List<IColumnInfo> colInfoList)
        {
            List<string> fileList = null;
            string html = string.Empty;
            // Empty CharacterSet yields null, so GetHtmlString and readAllText fall back to their
            // default encoding handling.
            string encodingCharset(){if(!(CryptUtil.IsNullOrEmpty(settings.CharacterSet))){return settings.CharacterSet;}return null;}
            Encoding encoding = null;
            // The Encoding object only exists for a non-empty charset name; Encoding.GetEncoding
            // throws for a name it does not know.
            if (!(CryptUtil.IsNullOrEmpty(settings.CharacterSet))) { encoding = Encoding.GetEncoding(encodingCharset()); }
            
            // Reads a local file with the configured encoding, or lets File.ReadAllText detect it
            // when no charset was set.
            Func<string, Encoding, string> readAllText = (o, a) =>
            {
                if (a != null)
                    return File.ReadAllText(o, a);
                return File.ReadAllText(o);
            };


            if (settings.TreatInputAsHtmlString) { html = url; }
            else if (!string.IsNullOrEmpty(url) && url.Length > 3 && (url.Substring(0, 3).EndsWith(":\\") || url.Substring(0, 3).EndsWith(":/")))
            {
                
                if (FileHelper.HasPattern(url))
                {
                    fileList = FileHelper.GetFileList(new FileSpecs(url))?.ToList();
                }
                else
                    html = WebUtil.IsUri(url) ? GetHtmlString(url, encodingCharset()) : readAllText(url, encoding);
            }
            else
                html = GetHtmlString(url, encodingCharset());

            // PARSE HTML STRING TO HTML NODES
            List<List<HtmlNode>> listRowCellNodes;
            HtmlDocument doc = null;
            // Pattern branch: rows from every matched file are concatenated, and the column info
            // comes from the last file that produced a non-empty list.
            if (fileList != null) // We have input files possibly list of files is passed as Input Path
            {
                listRowCellNodes = new List<List<HtmlNode>>();
                colInfoList = new List<IColumnInfo>();
                int idx = 0;
                foreach (var f in fileList)
                {
                    idx += 1;
                    html = readAllText(f, encoding);
                    var listRowCellNodesOuter = ParseRowsCellsFromHtmlString(settings, fetchColInfo, out var colInfoListOuter, html, out doc);
                    // Measured before the path column is added, so a file with no table adds no
                    // path column and does not replace column info taken from an earlier file.
                    bool colInfoListOuterHasData = colInfoListOuter != null && colInfoListOuter.Count > 0;
                        if (fetchColInfo)
                        {
                            // Add File Path Column
                            if (colInfoListOuterHasData)
                            {
                                // The path column goes at the end of the column list, matching the
                                // path cell appended to each row below. It comes before the lookup
                                // columns added further down, just as the path cell comes before
                                // the cells AddExtraColumns appends.
                                var colRowNumber =
                                    new ColumnInfoBaseGeneric(FILE_PATH_ADDED_COLUMN, SsisDataType.String,
                                        1000);
                                colInfoListOuter.Add(colRowNumber);
                            }
                        }
                        
                    if (colInfoListOuterHasData)
                        colInfoList = colInfoListOuter;

                    // One td node holding the path is created per file, and that same node
                    // instance is appended to every row from the file.
                    var tmpFilePath = doc.CreateElement("td");
                    tmpFilePath.InnerHtml = f;
                    foreach (var tmpRowCellNodes in listRowCellNodesOuter)
                        tmpRowCellNodes.Add(tmpFilePath);

                    // Only row references are copied, so the AddExtraColumns call that follows
                    // still adds its cells to the rows now held in listRowCellNodes.
                    listRowCellNodes.AddRange(listRowCellNodesOuter);

                    AddExtraColumns(settings, listRowCellNodesOuter, doc);
                    // Checked after a whole file is added, so the combined count can pass Limit by
                    // up to the rows of the last file read; GetTableData applies the exact cap
                    // through rowsAdded.
                    if (settings.Limit > 0 && listRowCellNodes.Count > settings.Limit) break;
                }
            }
            else
            {
                // Single-document path: the cells AddExtraColumns appends use the doc returned by
                // the parse, so lookups run against the same page.
                listRowCellNodes = ParseRowsCellsFromHtmlString(settings, fetchColInfo, out colInfoList, html,out doc);
                AddExtraColumns(settings, listRowCellNodes, doc);
            }

            // Lookup columns are appended to the metadata last, in the dictionary's enumeration
            // order, which is the same order AddExtraColumns uses to append cells to each row.
            if (listRowCellNodes != null && doc != null && settings.ExtraColumnsLookup != null)
            {
                if (settings.ExtraColumnsLookup.Count > 0)
                {
                    if (fetchColInfo && colInfoList != null)
                    {
                        foreach (var kp in settings.ExtraColumnsLookup)
                        {
                            colInfoList.Add(new ColumnInfoBaseGeneric() { Name = kp.Key, DataType = SsisDataType.String, Length = 4000 });
                        }
                    }
                }
            }
            return listRowCellNodes;

        }
        /// <summary>
        /// For every row and every lookup entry, evaluates the entry's XPath against the whole
        /// document rather than the row, so all rows of one document get the same value. Several
        /// matches are joined with ", ": nodes with text "A" and "B" give "A, B". A td is appended
        /// even when nothing matches, so cell positions stay aligned with the column list.
        /// </summary>
        private static void AddExtraColumns(TableFetchSettings settings, List<List<HtmlNode>> listRowCellNodes, HtmlDocument doc)
        {
            int rowIdx = 0;
            if (settings.ExtraColumnsLookup == null || settings.ExtraColumnsLookup.Count==0)
                return;

            foreach (var tmpRowCellNodes in listRowCellNodes)
            {
                rowIdx += 1;
                foreach (var kp in settings.ExtraColumnsLookup)
                {
                    HtmlNode tmpCol = doc.CreateElement("td");
                    // Re-run for each row, although the result depends only on the document and
                    // the entry.
                    HtmlNodeCollection nodes = doc.DocumentNode.SelectNodes(kp.Value);
                    string extraColValue = null;
                    if (nodes != null)
                    {
                        var idx = 0;
                        foreach (HtmlNode node in nodes)
                        {
                            idx += 1;
                            if (idx == 1)
                                extraColValue = node.InnerText;
                            else
                                extraColValue = extraColValue + ", " + node.InnerText;
                        }
                    }

                    if (!string.IsNullOrEmpty(extraColValue))
                        tmpCol.InnerHtml = extraColValue;
                                
                    tmpRowCellNodes.Add(tmpCol);
                }
            }

        }
        /// <summary>
        /// Returns the parsed document through doc so callers can create extra td nodes and run
        /// lookup XPaths on the same page.
        /// </summary>
        private static List<List<HtmlNode>> ParseRowsCellsFromHtmlString(TableFetchSettings settings, bool fetchColInfo, out List<IColumnInfo> colInfoList, string html,out HtmlDocument doc)
        {
            doc = new HtmlDocument();
            doc.LoadHtml(html);
            
            
            var tableXpath = GetTableXPath(settings);
            int skipStartFrom = 0;

            // With a header row and column info requested, nothing is skipped yet, so ParseHeader
            // still sees the header; the skip is applied after parsing the header. Otherwise
            // SkipRowsIncludingHeader is applied at once to the raw row nodes.
            if (fetchColInfo)
                skipStartFrom = settings.HasHeaderRow ? 0 : settings.SkipRowsIncludingHeader;
            else
                skipStartFrom = settings.SkipRowsIncludingHeader;

            HtmlNode table = null;
            // TableNumber is 1-based over every table in document order: 3 picks tables[2]. With
            // fewer tables, table stays null and the not-found handling below applies.
            if (settings.TableExtractType == TableExtractType.ByNumber)
            {
                var tables = doc.DocumentNode.SelectNodes("//table");
                if (tables != null && tables.Count >= settings.TableNumber)
                    table = tables[settings.TableNumber - 1];
            }
            else
                table = doc.DocumentNode.SelectSingleNode(tableXpath);

            List<List<HtmlNode>> listRowCellNodes = null;
            
            // A missing table either yields empty rows and empty column info, when
            // DoNotFailWhenExprYieldsNoResult is set, or throws.
            if (table == null)
            {
                if (settings.DoNotFailWhenExprYieldsNoResult)
                {
                    colInfoList = new List<IColumnInfo>();
                    return new List<List<HtmlNode>>();
                }

                throw new Exception("Specified table not found!");
            }
            else if (table != null)
            {

                IEnumerable<HtmlNode> rows = null;

                    // RowXPath is evaluated relative to the chosen table node.
                    rows = table.SelectNodes(settings.RowXPath);
                if (rows != null)
                {
                    rows = rows.Skip(skipStartFrom);
                }
                else
                {
                    // When no rows match and failure is suppressed, rows stays null and an empty
                    // row list is returned.
                    if (!settings.DoNotFailWhenExprYieldsNoResult)
                        throw new Exception("No <row> elements found using XPath ComputedColumnExpression '" + settings.RowXPath + "'");    
                }

                
                // Parse row/Cells
                listRowCellNodes = new List<List<HtmlNode>>();
                int rowIdx = 0;

                if (rows != null)
                {
                    foreach (HtmlNode row in rows)
                    {
                        rowIdx += 1;
                        List<HtmlNode> tmpRowCellNodes = new List<HtmlNode>();
                        HtmlNodeCollection cellNodes = row.SelectNodes(settings.CellXPath);
                        if (cellNodes != null)
                            tmpRowCellNodes.AddRange(cellNodes.ToList());

                        // Rows where CellXPath matches nothing are dropped. The earlier skip
                        // counted raw rows, but HeaderRowNumber and the later skips count only
                        // rows that have cells.
                        if (tmpRowCellNodes.Count > 0)
                            listRowCellNodes.Add(tmpRowCellNodes);
                    }
                }




            }

            // Same list instance, not a copy; ParseHeader only reads it.
            List<List<HtmlNode>> headerRowCellNodes = listRowCellNodes;

            if (fetchColInfo)
                colInfoList = ParseHeader(settings, headerRowCellNodes);
            else
                colInfoList = null;

            if (fetchColInfo)
            {
                // Example: HasHeaderRow with SkipRowsIncludingHeader = 1 lets ParseHeader read row
                // 1 as names, and then drops that row so it does not appear as data.
                if (settings.HasHeaderRow && settings.SkipRowsIncludingHeader > 0)
                    listRowCellNodes = listRowCellNodes.Skip(settings.SkipRowsIncludingHeader).ToList();
            }

            // Example: 10 rows with SkipRowsBottom = 3 keeps the first 7.
            if (settings.SkipRowsBottom > 0)
            {
                var totalRows = listRowCellNodes.Count - settings.SkipRowsBottom;
                if (totalRows > 0)
                    listRowCellNodes = listRowCellNodes.Take(totalRows).ToList();
            }

            return listRowCellNodes;
        }

        /// <summary>
        /// Treats the row at HeaderRowNumber (1-based), or row 1 when that number is below 2, as
        /// the header. It fixes both the column count and the names, taken from cell text or Col1,
        /// Col2… when there is no header. Rows before it are ignored. The first SkipRowsTop data
        /// rows after it are left out of the guessing, and each later cell refines its column's
        /// type, length, precision and scale. Cells beyond the header's column count are not looked
        /// at.
        /// </summary>
        private static List<IColumnInfo> ParseHeader(TableFetchSettings settings, List<List<HtmlNode>> listRowCellNodes)
        {
            // Guess Column Data Type
            
            var maxRowGuessRows = 10000;
            if (settings.MaxGuessRows > 0)
                maxRowGuessRows = settings.MaxGuessRows;
            
            List<IColumnInfo> columnInfoList = new List<IColumnInfo>();
            int rowIdx = 0;
            int dataRowIdx = 0;
            int skipTopCounter = 0;
            // Per column: false until the column has seen its first non-empty value, which then
            // sets the type outright instead of merging with it.
            Dictionary<IColumnInfo, bool> colGuessCompletedList = new Dictionary<IColumnInfo, bool>();
            foreach (var rowCellNodes in listRowCellNodes)
            {
                rowIdx += 1;

                // Example: HeaderRowNumber 3 skips rows 1 and 2 and reads row 3 as the header.
                if (rowIdx < settings.HeaderRowNumber) continue;
                // Header Row Parsing
                if (rowIdx == 1 || rowIdx == settings.HeaderRowNumber)
                {
                    if (settings.HasHeaderRow)
                    {
                        int colIdx = 0;
                        foreach (HtmlNode cellNode in rowCellNodes)
                        {
                            colIdx += 1;

                            var colName = GetHtmlDecodedText(cellNode.InnerText);
                            // A blank header cell is named after its 1-based position, so a blank
                            // third cell becomes "Col3".
                            if (colName.Trim() == "")
                                colName = "Col" + colIdx.ToString();

                            // Remove Invalid Chars
                            colName = colName.Replace(" ", "").Replace(".", "").Replace("-", "");
                            if (settings.TrimWhiteSpaces) colName = colName.Trim();

                            ColumnInfoBaseGeneric colInfo = new ColumnInfoBaseGeneric(colName, SsisDataType.String, 500);

                            columnInfoList.Add(colInfo);
                            colGuessCompletedList.Add(colInfo, false);
                        }
                    }
                    else // Use default Column Name
                    {
                        int colIdx = 0;
                        foreach (HtmlNode cellNode in rowCellNodes)
                        {
                            colIdx += 1;
                            ColumnInfoBaseGeneric colInfo = new ColumnInfoBaseGeneric("Col" + colIdx.ToString(), SsisDataType.String, 500);
                            columnInfoList.Add(colInfo);
                            colGuessCompletedList.Add(colInfo, false);
                        }
                    }

                    continue;
                }

                // These rows only take part in type guessing by being skipped; they still reach
                // the output as data.
                if (settings.SkipRowsTop > 0 && skipTopCounter < settings.SkipRowsTop)
                    skipTopCounter += 1;
                else
                {
                    // Sling through entire data and find maximum stuff needed
                    int colIdx = 0;
                    dataRowIdx += 1;
                    foreach (HtmlNode cellNode in rowCellNodes)
                    {
                        // Columns are matched by position, so a row with more cells than the
                        // header has its extra cells ignored.
                        if (colIdx >= columnInfoList.Count)
                        {
                            break;
                        }

                        var col = columnInfoList[colIdx];

                        var strVal = GetHtmlDecodedText(cellNode.InnerText);
                        if (settings.TrimWhiteSpaces) strVal = strVal.Trim();


                        SsisDataType dt; int len; int precision; int scale; int codePage;
                        SsisCommonUtil.GuessSsisDataType(strVal, out dt, out len, out precision, out scale, out codePage, MetaDataScanMode.SmartScan);
                        // When the guessed type matches the column's type, the size fields only
                        // grow to the largest value seen; the inner block just marks the column as
                        // guessed.
                        if (col.DataTypeBase.ToString() == dt.ToString())
                        {
                            if (precision > col.Precision) col.Precision = precision;
                            if (scale > col.Scale) col.Scale = scale;
                            if (len > col.Length) col.Length = len;

                            bool isEmpty = strVal.Length == 0;
                            bool isGuessing = (colGuessCompletedList[col] == false && !isEmpty);

                            if (!isEmpty && (isGuessing || dataRowIdx == 1 || col.DataTypeBase != SsisDataType.NText))
                            {
                                if (isGuessing)
                                    colGuessCompletedList[col] = true;
                            }
                        }
                        else
                        {
                            bool isEmpty = strVal.Length == 0;
                            bool isGuessing = (colGuessCompletedList[col] == false && !isEmpty);
                            // Only update if string is not empty AND either first row is not guessed OR this is first data row OR existing datatype is not text.
                            if (!isEmpty && (isGuessing || dataRowIdx == 1 || col.DataTypeBase != SsisDataType.NText))
                            {
                                if (isGuessing)
                                    colGuessCompletedList[col] = true;

                                SsisDataType newDataType;
                                if (Enum.TryParse<SsisDataType>(dt.ToString(), out newDataType))
                                {
                                    // The first data row, or a column's first non-empty value,
                                    // replaces the type and sizes outright. Any later differing
                                    // guess is handed to UpdateDataTypeIfCanConvert along with the
                                    // current column and the value.
                                    if (dataRowIdx == 1 || isGuessing)
                                    {
                                        col.DataTypeBase = newDataType;
                                        col.Length = len;
                                        col.Precision = precision;
                                        col.Scale = scale;
                                        col.CodePage = codePage;
                                    }
                                    else
                                    {
                                        bool updated = SsisCommonUtil.UpdateDataTypeIfCanConvert(null, col, newDataType, strVal, len, precision, scale, codePage, true);
                                    }
                                }
                            }
                        }

                        colIdx += 1;
                    }

                    // Checked after the row is processed, so with the default of 10000 the loop
                    // stops after scanning data row 10001.
                    if (dataRowIdx > maxRowGuessRows) break;
                }
            }
            return columnInfoList;
        }

        /// <summary>
        /// Builds the XPath used to find the table. ByCss compares the whole class attribute
        /// exactly, so class="grid wide" does not match TableCssClass "grid".
        /// ParseRowsCellsFromHtmlString does not use the ByNumber string; it indexes the list of
        /// all tables itself.
        /// </summary>
        public static string GetTableXPath(TableFetchSettings settings)
        {
            // Any other extract type keeps "//table", which SelectSingleNode resolves to the first
            // table in the document.
            string tableXpath = string.Format("//table");

            if (settings.TableExtractType == TableExtractType.ByCss)
                tableXpath = string.Format("//table[@class='{0}']", settings.TableCssClass);
            else if (settings.TableExtractType == TableExtractType.ByXPath || settings.TableExtractType == TableExtractType.ByXPathCustom)
                tableXpath = settings.TableXPath;
            else if (settings.TableExtractType == TableExtractType.ByNumber)
                tableXpath = string.Format("//table[position()={0}]", settings.TableNumber);

            return tableXpath;
        }
        /// <summary>
        /// Shared by header parsing and row flattening so that names and values are decoded in the
        /// same way.
        /// </summary>
        private static string GetHtmlDecodedText(string rawText)
        {
            return WebUtil.HtmlDecode(rawText, true);
        }

        /// <summary>
        /// Flattens parsed rows into value lists laid out as [row number, group name, cell texts…,
        /// link/image values…]. The two leading entries are present in every row whether or not
        /// AddStandardColumns added their metadata. Group heading rows set the group name and are
        /// not emitted. When links or images are extracted, matching column info is appended so
        /// metadata and row layout line up. rowsAdded keeps counting across calls that share it.
        /// </summary>
        public static List<List<object>> GetTableData(string url, WebClient webClient, TableFetchSettings settings, bool fetchColInfo, bool fetchData, out List<IColumnInfo> colInfoList,ref int rowsAdded)
        {

            var listRowCellNodes = ParseRowsCells(url, webClient, settings, fetchColInfo, fetchData, out colInfoList);

            
            if ((colInfoList != null && settings.AddStandardColumns) & fetchColInfo)
            {
               // Add Row Number Column
                    var colRowNumber = new ColumnInfoBaseGeneric(ROW_NUMBER_ADDED_COLUMN, SsisDataType.Int32);
                    colInfoList.Insert(0,colRowNumber);
               // Add Group Name Column
                    var colGroupName = new ColumnInfoBaseGeneric(GROUP_NAME_ADDED_COLUMN, SsisDataType.String,
                        255);
                    colInfoList.Insert(1,colGroupName);
            }
            // Define Row Array
            List<List<object>> listFlatValues = new List<List<object>>();

            // A metadata-only call returns no rows. With link or image extraction on, the loop
            // still runs so the column-appending step after it is reached, and that loop also
            // advances rowsAdded.
            if (fetchColInfo && !fetchData && !settings.ExtractImages && !settings.ExtractLinks) return listFlatValues;

            var rowIdx = 0;
            var currentGroupName = "";

            foreach (var rowCellNodes in listRowCellNodes)
            {
                //  Skip if IsGroupName
                bool isGroupName = false;
                rowIdx += 1;


                List<object> tmpRow = new List<object>();
                List<object> tmpRowLinks=null;

                // One list holds both kinds, interleaved per cell: with both on and two cells it
                // becomes [cell1 links, cell1 images, cell2 links, cell2 images]. This matches the
                // per-column Links-then-Images order used for the metadata below.
                if (settings.ExtractLinks || settings.ExtractImages)
                    tmpRowLinks = new List<object>();

                // Placeholders; both are overwritten once the row is known not to be a group
                // heading.
                tmpRow.Add(rowIdx); // Add Row Number Column
                tmpRow.Add(""); // Add GroupName Column

                foreach (HtmlNode cellNode in rowCellNodes)
                {

                    // With group detection on, a cell spanning more than one column marks the
                    // whole row as a heading. For example, a row holding only colspan=3 "Europe"
                    // makes "Europe" the group name of the rows that follow, and the heading row
                    // itself is not emitted.
                    if (cellNode.Attributes.Contains("colspan") && Convert.ToInt32(cellNode.Attributes["colspan"].Value) > 1 && settings.EnableGroupDetection)
                    {
                        currentGroupName = GetHtmlDecodedText(cellNode.InnerText);
                        isGroupName = true;
                        break;
                    }

                    tmpRow.Add(GetHtmlDecodedText(cellNode.InnerText));

                    if (!isGroupName)
                    {
                        if (settings.ExtractLinks)
                        {
                            // Anchors without href are skipped, and every image below must carry src.
                            // Several values are joined with ";" and cut to the per-column maximum
                            // when that maximum is positive.
                            var foundLinks = cellNode.Descendants("a").Where(e => e.Attributes["href"] != null).Select(e => e.Attributes["href"].Value)
                                .ToArray();
                            if (foundLinks.Any())
                            {
                                if (settings.MaxLinksPerColumn > 0)
                                    tmpRowLinks.Add(string.Join(";", foundLinks.Take(settings.MaxLinksPerColumn).ToArray()));
                                else
                                    tmpRowLinks.Add(string.Join(";", foundLinks));

                            }
                            else
                                tmpRowLinks.Add(string.Empty);

                        }

                        if (settings.ExtractImages)
                        {
                            // Each found image's src values are joined with ";" and capped by
                            // MaxImagesPerColumn in the same way as links.
                            var foundImages = cellNode.Descendants("img").Select(e => e.Attributes["src"].Value)
                                .ToArray();
                            if (foundImages.Any())
                            {
                                if (settings.MaxImagesPerColumn > 0)
                                    tmpRowLinks.Add(string.Join(";", foundImages.Take(settings.MaxImagesPerColumn).ToArray()));
                                else
                                    tmpRowLinks.Add(string.Join(";", foundImages));

                            }
                            else
                                tmpRowLinks.Add(string.Empty);
                        }





                    }


                }

                if (isGroupName) continue;

                // Counts only emitted rows, so heading rows leave no gaps in the numbering.
                rowsAdded += 1;
                tmpRow[0] = rowsAdded;
                tmpRow[1] = currentGroupName;

                if (settings.ExtractLinks || settings.ExtractImages)
                    tmpRow.AddRange(tmpRowLinks);

                listFlatValues.Add(tmpRow); // We confirmed that its NOT group name and we added all columns to our row

                // Compared with the shared counter, so rows emitted by earlier calls also count
                // toward Limit.
                if (settings.Limit > 0 && rowsAdded >= settings.Limit) break;

            }

            // Adds a Links and/or Images column for every data, file-path and lookup column,
            // skipping the two standard columns, in the same order their values were appended to
            // each row.
            if (settings.ExtractLinks || settings.ExtractImages)
            {
                if (fetchColInfo)
                {
                    var newCols=new List<IColumnInfo>();
                    foreach (var col in colInfoList)
                    {
                        if (col.Name == ROW_NUMBER_ADDED_COLUMN) continue;
                        if (col.Name == GROUP_NAME_ADDED_COLUMN) continue;

                        if (settings.ExtractLinks)
                            newCols.Add(new ColumnInfoBaseGeneric(col.Name + EXT_LINKS_COL_SUFFIX, SsisDataType.String, 1000));

                        if (settings.ExtractImages)
                            newCols.Add(new ColumnInfoBaseGeneric(col.Name + EXT_IMAGES_COL_SUFFIX, SsisDataType.String, 1000));
                    }

                    if (newCols.Count>0) colInfoList.AddRange(newCols);
                }
            }

            return listFlatValues;
        }

        /// <summary>
        /// Same flattening as GetTableData, but link and image values go into separate tables
        /// instead of being appended to each row. linksTable and imageTable hold one list per
        /// emitted row, in the same order as the returned rows. The column list still gets _Links
        /// and _Images entries appended after the data columns.
        /// </summary>
        public static List<List<object>> GetTableData_old(string url, WebClient webClient, TableFetchSettings settings, bool fetchColInfo, bool fetchData, out List<IColumnInfo> colInfoList,out List<List<object>> linksTable,out List<List<object>> imageTable, ref int rowsAdded)
        {

            var listRowCellNodes = ParseRowsCells(url, webClient, settings, fetchColInfo, fetchData, out colInfoList);


            if (settings.AddStandardColumns & fetchColInfo)
            {
                // Add Row Number Column
                var colRowNumber = new ColumnInfoBaseGeneric(ROW_NUMBER_ADDED_COLUMN, SsisDataType.Int32);
                colInfoList.Insert(0, colRowNumber);
                // Add Group Name Column
                var colGroupName = new ColumnInfoBaseGeneric(GROUP_NAME_ADDED_COLUMN, SsisDataType.String,
                    255);
                colInfoList.Insert(1, colGroupName);
            }
            // Define Row Array
            List<List<object>> listFlatValues = new List<List<object>>();
            // Both out tables are assigned before the early return so callers always receive
            // non-null lists.
            linksTable = new List<List<object>>();
            imageTable = new List<List<object>>();

            if (fetchColInfo && !fetchData && !settings.ExtractImages && !settings.ExtractLinks) return listFlatValues;

            var rowIdx = 0;
            var currentGroupName = "";

            foreach (var rowCellNodes in listRowCellNodes)
            {
                //  Skip if IsGroupName
                bool isGroupName = false;
                rowIdx += 1;


                List<object> tmpRow = new List<object>();
                List<object> tmpRowLinks = null;
                List<object> tmpRowImages = null;

                if (settings.ExtractLinks)
                    tmpRowLinks = new List<object>();

                if (settings.ExtractImages)
                    tmpRowImages = new List<object>();

                tmpRow.Add(rowIdx); // Add Row Number Column
                tmpRow.Add(""); // Add GroupName Column

                foreach (HtmlNode cellNode in rowCellNodes)
                {

                    if (cellNode.Attributes.Contains("colspan") && Convert.ToInt32(cellNode.Attributes["colspan"].Value) > 1 && settings.EnableGroupDetection)
                    {
                        currentGroupName = GetHtmlDecodedText(cellNode.InnerText);
                        isGroupName = true;
                        break;
                    }

                    tmpRow.Add(GetHtmlDecodedText(cellNode.InnerText));

                    if (!isGroupName)
                    {
                        if (settings.ExtractLinks)
                        {
                            var foundLinks = cellNode.Descendants("a").Select(e => e.Attributes["href"].Value)
                                .ToArray();
                            if (foundLinks.Any())
                            {
                                if (settings.MaxLinksPerColumn > 0)
                                    tmpRowLinks.Add(string.Join(";", foundLinks.Take(settings.MaxLinksPerColumn).ToArray()));
                                else
                                    tmpRowLinks.Add(string.Join(";", foundLinks));
                            }
                            else
                                tmpRowLinks.Add(string.Empty);

                        }

                        if (settings.ExtractImages)
                        {
                            var foundImages = cellNode.Descendants("img").Select(e => e.Attributes["src"].Value)
                                .ToArray();
                            if (foundImages.Any())
                            {
                                if (settings.MaxImagesPerColumn > 0)
                                    tmpRowImages.Add(string.Join(";", foundImages.Take(settings.MaxImagesPerColumn).ToArray()));
                                else
                                    tmpRowImages.Add(string.Join(";", foundImages));
                            }
                            else
                                tmpRowImages.Add(string.Empty);
                        }





                    }


                }

                if (isGroupName) continue;

                rowsAdded += 1;
                tmpRow[0] = rowsAdded;
                tmpRow[1] = currentGroupName;
                listFlatValues.Add(tmpRow); // We confirmed that its NOT group name and we added all columns to our row

                // Added only for emitted rows, so row i of each side table matches row i of the
                // returned values.
                if (settings.ExtractLinks)
                    linksTable.Add(tmpRowLinks);
                if (settings.ExtractImages)
                    imageTable.Add(tmpRowImages);
                if (settings.Limit > 0 && rowsAdded >= settings.Limit) break;

            }

            if (settings.ExtractLinks || settings.ExtractImages)
            {
                if (fetchColInfo)
                {
                    var newCols = new List<IColumnInfo>();
                    foreach (var col in colInfoList)
                    {
                        if (col.Name == ROW_NUMBER_ADDED_COLUMN) continue;
                        if (col.Name == GROUP_NAME_ADDED_COLUMN) continue;

                        if (settings.ExtractLinks)
                            newCols.Add(new ColumnInfoBaseGeneric(col.Name + EXT_LINKS_COL_SUFFIX, SsisDataType.String, 1000));

                        if (settings.ExtractImages)
                            newCols.Add(new ColumnInfoBaseGeneric(col.Name + EXT_IMAGES_COL_SUFFIX, SsisDataType.String, 1000));
                    }

                    if (newCols.Count > 0) colInfoList.AddRange(newCols);
                }
            }

            return listFlatValues;
        }

        /// <summary>
        /// Takes the first URL's column list as the output. It then merges every URL's column info
        /// into it by name through UpdateDataTypeIfCanConvert, and the first URL is merged with its
        /// own list as well. Columns that appear only in later URLs are not added. A single
        /// rowsAdded counter is shared across all URLs.
        /// </summary>
        public static List<IColumnInfo> FetchColumnsFromUrl(TableFetchSettings settings)
        {

            var wc = new WebClient();
            List<IColumnInfo> outputColList = null;
            int rowsAdded = 0;
            foreach (var url in settings.UrlList)
            {
                var listFlatValues = GetTableData(url, wc, settings, true, false, out var colInfoList, ref rowsAdded);
                if (outputColList == null)
                {
                    outputColList = colInfoList;
                }



                foreach (var inCol  in outputColList)
                {
                    // Columns are matched by exact name; an output column missing from this URL
                    // keeps its current type.
                    var outCol = colInfoList.Find(c => c.Name==inCol.Name);
                    if (outCol != null)
                    {
                        var updated = SsisCommonUtil.UpdateDataTypeIfCanConvert(null, inCol, outCol.DataTypeBase, null, outCol.Length, outCol.Precision,outCol.Scale, outCol.CodePage, false);
                    }

                }
            }

            return outputColList;
        }

        /// <summary>
        /// Runs HtmlDataExtractor with callbacks that write into a DataTable. SetMetadata must run
        /// before rows arrive, because columns have to exist before values can be set. BufferAddRow
        /// then starts each row, and SetBufferValue fills the current row by column name.
        /// </summary>
        public static DataTable GetTableDataAsAdoNetTable(string url, TableFetchSettings settings)
        {
            


            DataTable outputTable = new DataTable();
            DataRow tmpRow=null;
            ConsoleLogger log = new ConsoleLogger();
            HtmlDataExtractArgs args = new HtmlDataExtractArgs(settings, log, null);

            // The extractor calls this before it sets a row's values: a new row of the table,
            // which the values then fill.
            args.BufferAddRow=() =>
            {
                tmpRow = outputTable.NewRow();
                outputTable.Rows.Add(tmpRow);
            };
            // Replaces all columns with the extractor's metadata, mapping each SSIS type to a .NET
            // type, and creates a detached row that BufferAddRow later replaces.
            args.SetMetadata = (columnInfoList) =>
            {
                outputTable.Columns.Clear();
                foreach (IColumnInfo col in columnInfoList)
                {
                    outputTable.Columns.Add(col.Name, col.DataTypeBase.ToDotnetType());
                }

                tmpRow = outputTable.NewRow();
            };

            args.SetBufferValue = (dataColumn, value) =>
            {
                // DataTable cells need DBNull.Value instead of null.
                if (value == null)
                    value = DBNull.Value;

                // Override long strings to first 8000 char
                if (dataColumn.DataTypeBase == SsisDataType.String && value is string && ((string)value).Length >= 8000)
                    value = ((string)value).Substring(0, 7999);

                tmpRow[dataColumn.Name]=value;
            };
            HtmlDataExtractor extractor = new HtmlDataExtractor();
            extractor.Process(args);
            return outputTable;
        }
    }
}
