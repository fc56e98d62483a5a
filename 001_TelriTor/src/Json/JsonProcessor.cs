/*
 * Reads JSON, or CSV when configured, from a stream, local files or paged URLs, and turns the
 * selected records into output rows by pushing values column by column through the base class's
 * buffer setter. Process picks the source; ProcessPath loops over files and pages, opens a reader
 * for each page and hands it to ProcessStream, which routes it to the CSV loop or the JSON loop.
 * The JSON loop passes each row token through ProcessDocTokenWithPivotSupport to ProcessDocToken,
 * which asks AddRowhandler for a new row and then fills columns through SetBufferValue, recursing
 * through nested objects and flattening arrays in ProcessJToken. _rowCounter is shared across all
 * files and pages, so the MaxRows limit spans the whole run, and readMore flags passed by ref let
 * an inner level stop the outer loops once a row is refused.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Text;
using System.Net;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.Common.Ssis;
using TelriTor.Common.Web;
using TelriTor.Common.Parser;
using TelriTor.Json.Parser;

namespace TelriTor.Json
{
    public partial class JsonProcessor : DataProcessorBase
    {
        /// <summary>
        /// Parsing, transformation and paging settings read by nearly every branch; paging state on
        /// it is also changed while reading (NextUrl is cleared further down), so one instance
        /// carries state from page to page.
        /// </summary>
        private readonly JsonFilterInfo _filterInfo;
        /// <summary>
        /// The reader being parsed: given by the stream constructor, or replaced for each page in
        /// ProcessPath.
        /// </summary>
        private TextReader _stream;
        /// <summary>
        /// Maps output column name to column metadata; most setters skip any column name not found
        /// here.
        /// </summary>
        private Dictionary<string, IColumnInfo> _outColInfoLookupByName;
        /// <summary>
        /// One path or URL, or in multi-path mode several joined ones that FileHelper.PathSplit
        /// separates; when empty, Process reads _stream instead.
        /// </summary>
        private string _path;
        /// <summary>
        /// For local files this holds the file path; for remote sources in non-default paging mode
        /// it holds the resolved page URL.
        /// </summary>
        private string _currentFilePath = String.Empty;
        /// <summary>
        /// For local files this holds the file name; for paged remote sources it holds the current
        /// page number as text.
        /// </summary>
        private string _currentFileName = String.Empty;
        /// <summary>
        /// Case-insensitive header name to field index map, built per CSV stream only when a
        /// RowFilter is set; null means no row filtering is applied.
        /// </summary>
        private Dictionary<string, int> _csvColumnIndexMap;
        public ILogger Logger = new ConsoleLogger();
        /// <summary>
        /// Rows accepted so far. It is reset only in Process, not per file or page, so the MaxRows
        /// checks in ProcessDocToken, ProcessCsvRow and ProcessPath count across the whole run.
        /// </summary>
        private long _rowCounter;
        /// <summary>
        /// Default separator between nested property names when ElementScopeSeparator is empty; for
        /// example "address" and "city" become the column "address.city".
        /// </summary>
        const string TokenSap = ".";
        /// <summary>
        /// May be null for plain streams; when set, its response is closed after each page and
        /// again at the end of Process.
        /// </summary>
        private readonly HttpRequestInfo _httpRequestInfo;
        /// <summary>
        /// Path-based constructor: no reader is opened here, since ProcessPath opens one per file
        /// or page later.
        /// </summary>
        public JsonProcessor(string path, JsonFilterInfo filterInfo, HttpRequestInfo httpRequestInfo, Func<bool> addRowhandler, Action<Exception, bool> exHandler, long maxRows, Action<object, IColumnInfo, string, string> setBufferValueEx, Dictionary<string, IColumnInfo> outColInfoLookupByName) : base(addRowhandler, exHandler, maxRows, setBufferValueEx)
        {

            _path = path;
            _filterInfo = filterInfo;
            _httpRequestInfo = httpRequestInfo;
            _outColInfoLookupByName = outColInfoLookupByName;

            // With dynamic metadata and no lookup supplied, an empty dictionary is created so the
            // later ContainsKey and TryGetValue calls have a dictionary to work against.
            if (_outColInfoLookupByName == null && filterInfo.EnableDynamicMetadata)
            {
                _outColInfoLookupByName = new Dictionary<string, IColumnInfo>();
            }
        }

        /// <summary>
        /// Stream-based constructor: _path stays null, so Process always takes the stream branch
        /// for this instance.
        /// </summary>
        public JsonProcessor(JsonFilterInfo filterInfo, TextReader stream, Func<bool> addRowhandler, Action<Exception, bool> exHandler, long maxRows, Action<object, IColumnInfo, string, string> setBufferValueEx, Dictionary<string, IColumnInfo> outColInfoLookupByName, HttpRequestInfo httpRequestInfo = null) : base(addRowhandler, exHandler, maxRows, setBufferValueEx)
        {
            _filterInfo = filterInfo;
            _stream = stream;
            _httpRequestInfo = httpRequestInfo;
            _outColInfoLookupByName = outColInfoLookupByName;

            if (_outColInfoLookupByName == null && filterInfo.EnableDynamicMetadata)
            {
                _outColInfoLookupByName = new Dictionary<string, IColumnInfo>();
            }
        }

        /// <summary>
        /// Entry point: resets the row counter, reads from the configured source, then closes any
        /// open HTTP response.
        /// </summary>
        public void Process()
        {
            _rowCounter = 0;

            // Multi-path mode is used only with a non-empty path; the split paths go to
            // ProcessPath directly, so GetFileList is not consulted and the access mode stays
            // DirectPath.
            if (_filterInfo != null && _filterInfo.EnableMultiPathMode && !string.IsNullOrEmpty(_path))
            {
                string[] filePaths = FileHelper.PathSplit(_path);
                ProcessPath(filePaths);
            }
            else if (string.IsNullOrEmpty(_path))
            {
                // With neither a path nor a stream there is nothing to read, so it throws.
                if (_stream == null)
                    throw new Exception();
                ProcessStream(_stream);
            }
            else
            {
                // A single path or URL is expanded by JsonHelper.GetFileList inside ProcessPath.
                ProcessPath();
            }

            // Closes the last response once every source has been read.
            WebUtil.CloseResponse(_httpRequestInfo);
        }

        /// <summary>
        /// Chooses the reader loop: single-row raw output always goes through the JSON loop even
        /// when CSV mode is on, and CSV parsing is used only while pivot is off.
        /// </summary>
        private void ProcessStream(TextReader stream)
        {
            if (_filterInfo != null && _filterInfo.EnableRawOutputModeSingleRow)
            {
                ProcessStreamJson(stream);
            }
            else if (_filterInfo != null && _filterInfo.IsCsvMode && !_filterInfo.EnablePivot) //Only works if pivot is disabled
            {
                ProcessStreamCsv(stream);
            }
            else
            {
                ProcessStreamJson(stream);
            }
        }

        /// <summary>
        /// Reads CSV records one per row, with optional row filtering, under the same row limit and
        /// last-page rules as the JSON loop.
        /// </summary>
        private void ProcessStreamCsv(TextReader stream)
        {
            // Multipart HTTP bodies are unwrapped first so the CSV parser sees only the data part.
            if (WebUtil.IsMultiPartResponse(_httpRequestInfo))
            {
                stream = WebUtil.GetMultiPartReader(stream, _httpRequestInfo, true);                
            }

            using (var parser = GetCsvReader(stream))
            {
                // Reset per stream so a header map from an earlier file or page is not reused
                // against different headers.
                _csvColumnIndexMap = null;
                // Build header map once if row filter is enabled
                if (!string.IsNullOrEmpty(_filterInfo.RowFilter))
                {
                    var headers = parser.FieldHeaders;
                    if (headers != null && headers.Length > 0)
                    {
                        // Ignoring case lets a filter on "Name" match a header "name"; with
                        // duplicate headers the later index wins, so headers [id, Name, name] map
                        // "name" to 2.
                        _csvColumnIndexMap = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
                        for (int i = 0; i < headers.Length; i++)
                        {
                            // Headers with empty names get no entry and cannot be referenced by
                            // the row filter.
                            if (!string.IsNullOrEmpty(headers[i]))
                                _csvColumnIndexMap[headers[i]] = i;
                        }
                    }
                }

                long maxRows = MaxRows;
                bool readMore = true;
                long rowsProcessed = 0;

                try
                {
                    // Ends on end of data, on a refused or over-limit row, when readMore turns
                    // false, or when the last-page check reports true.
                    while (true)
                    {
                        // Per-row errors go to ExHandler with false and the loop goes on with the
                        // next record; with no handler the error is rethrown and leaves the loop.
                        try
                        {
                            if (!parser.Read()) break;
                            
                            // Counts every record read, including those the row filter later
                            // drops, and this count feeds the last-page check.
                            rowsProcessed++;
                            bool isLastReadSuccess = false;
                            isLastReadSuccess = true;
                            // ProcessCsvRow returns true when the row handler refused a row or the
                            // row limit was reached.
                            var shouldBreak = ProcessCsvRow(maxRows, parser, ref readMore);
                            if (shouldBreak)
                                break;
                            if (!readMore) break;
                            // Gives the paging logic the running record count; a true result means
                            // this is the last page, so reading stops.
                            if(JsonHelper.SetLastPageIfNeeded(_filterInfo, isLastReadSuccess, rowsProcessed))
                                break;
                        }
                        catch (Exception ex)
                        {
                            
                            if (ExHandler != null)
                                ExHandler(ex, false);
                            else
                                throw;
                        }
                    }
                }
                catch (JsonReaderException ex)
                {
                    // Reader errors from the CSV path are rewrapped as an invalid-document error.
                    JsonHelper.ThrowInvalidDocException(ex);
                }
                // When a page yields no records and no last page has been found yet, the paging
                // logic is told the read failed with zero rows so it can mark the end.
                if (rowsProcessed <= 0 && !_filterInfo.LastPageFound)
                {   
                    JsonHelper.SetLastPageIfNeeded(_filterInfo, false, rowsProcessed);   
                }    
            }
        }

        /// <summary>
        /// The parser receives the filter settings and MaxRows along with the stream.
        /// </summary>
        private CsvParserLite GetCsvReader(TextReader stream)
        {
            return new CsvParserLite(stream, _filterInfo, MaxRows);
        }

        /// <summary>
        /// Walks the JSON token stream, finds the objects that form rows, and sends their selected
        /// tokens to the row writers until the data ends, a row is refused, or the last page is
        /// detected.
        /// </summary>
        private void ProcessStreamJson(TextReader stream)
        {
            using (var jsonReader = JsonHelper.GetJsonStream(stream, _filterInfo, MaxRows, _httpRequestInfo))
            {
                long maxRows = MaxRows;
                bool readMore = true;
                long rowsProcessed = 0;
                // Set through ReadToRootProperty once the scope of the data array has been
                // located.
                bool foundInnerArrayScope = false;
                // True while the reader is inside the array that holds the rows; it is cleared at
                // that array's end.
                bool insideMainDataArray = false;
                // True when the document itself starts with an array, such as [{...},{...}].
                bool isFirstNode = false;
                // Counts non-comment tokens, used only to recognise the very first one.
                long jsonReaderNodesRead = 0;
                // Lets the reader continue past the end of the first top-level value, so
                // concatenated or line-delimited JSON values are read as one stream.
                jsonReader.SupportMultipleContent = true;
                if (_filterInfo != null)
                {
                    // Each setting is converted by its enum name from the TelriTor type to the
                    // Newtonsoft type; Enum.Parse throws if a name has no Newtonsoft counterpart.
                    jsonReader.FloatParseHandling = (Newtonsoft.Json.FloatParseHandling)Enum.Parse(typeof(Newtonsoft.Json.FloatParseHandling), _filterInfo.FloatParseHandling.ToString());
                    jsonReader.DateFormatString = _filterInfo.DateFormatString;
                    jsonReader.DateParseHandling = (Newtonsoft.Json.DateParseHandling)Enum.Parse(typeof(Newtonsoft.Json.DateParseHandling), _filterInfo.DateParseHandling.ToString());
                }
                // Nesting counters kept by ThrowIfMalformed for tokens that do not start a row.
                int depth = 0;
                try
                {
                    long arrayDepth = 0;
                    while (JsonHelper.ReadJsonReader(jsonReader))
                    {
                        // Comments are skipped before counting, so a leading comment does not stop
                        // a top-level array from being recognised as the first node.
                        if (jsonReader.TokenType == JsonToken.Comment)
                        {
                            continue;
                        }
                        jsonReaderNodesRead++;

                        // Only the very first non-comment token can set this, so an array met
                        // later in the document never does.
                        if (jsonReaderNodesRead == 1 && jsonReader.TokenType == JsonToken.StartArray)
                        {
                            isFirstNode = true;
                        }

                        // After the inner array scope has been found, the next closing array token
                        // marks leaving the data array.
                        if (foundInnerArrayScope && jsonReader.TokenType == JsonToken.EndArray)
                        {
                            insideMainDataArray = false;
                        }



                        // Only an object start can begin a row; any other token is checked for
                        // malformed structure and passed over.
                        if (jsonReader.TokenType != JsonToken.StartObject)
                        {
                            JsonHelper.ThrowIfMalformed(jsonReader, ref depth, ref arrayDepth, _filterInfo.IsXmlMode);
                            continue;
                        }

                        // When the helper returns true, this object is not taken as a row and the
                        // loop moves on; the helper also updates the array scope flags through its
                        // ref arguments.
                        if (JsonHelper.ReadToRootProperty(jsonReader, _filterInfo, ref insideMainDataArray, isFirstNode, ref foundInnerArrayScope))
                            continue;

                        // Counted before the skip check, so ShouldSkipJsonRow sees the object's
                        // 1-based position; the third row object reaching here is row 3.
                        rowsProcessed++; //Don't put within ANY IF statement!


                        bool skipDocRow = false;
                        // A skipped object is passed over with Skip so its inner objects are not
                        // read as rows; skipDocRow ends the whole document instead.
                        if (JsonHelper.ShouldSkipJsonRow(jsonReader, _filterInfo, rowsProcessed, ref skipDocRow))
                        {
                            if (skipDocRow)
                            {
                                break;
                            }
                            jsonReader.Skip();
                            continue;
                        }

                        IEnumerable<JToken> docList = null;

                        // Tokens to output for this object; null when nothing is selected.
                        docList = JsonHelper.GetTokensForObject(jsonReader, _filterInfo, _httpRequestInfo);

                        // In a document that starts with an array and has no inner array scope,
                        // the flag is cleared after every row object.
                        if (isFirstNode && !foundInnerArrayScope)
                        {
                            insideMainDataArray = false;
                        }

                        // Becomes true as soon as any token is iterated; if docList is null or
                        // empty it stays false, and the last-page check below receives false.
                        bool isLastPageTempIsLastPage = false;

                        if (docList != null)
                            foreach (var docToken in docList)
                            {
                                // Pivot columns are set up from each token before it is written,
                                // so its unpivoted columns exist first.
                                if (_filterInfo.ArrayTransformType == ArrayTransformType.TransformKeyValuePivot)
                                {
                                    //We would like ot make sure columns unpivoted first then call init
                                    JsonHelper.InitPivotColumns(docToken, _filterInfo);
                                }


                                isLastPageTempIsLastPage = true;
                                if (docToken.Type == JTokenType.Array)
                                {
                                    // An array nested directly in another array, as in
                                    // [[1,2],[3,4]], is written as one row with innerScan false
                                    // instead of being expanded element by element.
                                    if (docToken.Parent != null && docToken.Parent.Type == JTokenType.Array)
                                    {
                                        if (ProcessDocTokenWithPivotSupport(maxRows, docToken, ref readMore, false))
                                            break; //AddRow denied - immediately return - caller will take care finilize

                                        // Moves to the next token only while rows are still
                                        // accepted; otherwise the token loop ends.
                                        if (readMore) continue;

                                        break;
                                    }

                                    // Otherwise each element of the array becomes its own row; the
                                    // inner break only leaves this element loop.
                                    foreach (JToken tkn in docToken)
                                    {
                                        if (ProcessDocTokenWithPivotSupport(maxRows, tkn, ref readMore))
                                            break; //AddRow denied - immediately return - caller will take care finilize
                                    }

                                    // A refused row leaves readMore false, which ends the token
                                    // loop here and the document loop below.
                                    if (readMore) continue;

                                    break; //All done because accept new row request was denied
                                }

                                // Objects and values become one row each, or several rows when
                                // pivoting expands an object.
                                if (ProcessDocTokenWithPivotSupport(maxRows, docToken, ref readMore))
                                    break; //AddRow denied - immediately return - caller will take care finilize
                            }

                        // Stops the document when a row was refused or the paging logic reports
                        // the last page.
                        if (!readMore || JsonHelper.SetLastPageIfNeeded(_filterInfo, isLastPageTempIsLastPage, rowsProcessed))
                            break;

                    }
                }
                catch (JsonReaderException ex)
                {
                    // Reader errors are rewrapped as an invalid-document error.
                    JsonHelper.ThrowInvalidDocException(ex);
                }
                catch (OutOfMemoryException outOfMemoryException)
                {
                    // Out-of-memory errors are passed to a helper that raises them in its own
                    // form.
                    JsonHelper.ThrowOutOfMemoryException(outOfMemoryException);
                }
                // A page with no row objects counts as a failed read for the last-page check.
                if(rowsProcessed <=0 && !_filterInfo.LastPageFound)
                {
                    JsonHelper.SetLastPageIfNeeded(_filterInfo, false, rowsProcessed);
                    // In default paging mode the next URL is cleared so no further page is
                    // requested after an empty one.
                    if (_filterInfo.PagingMode == RestApiPagingMode.Default)
                    {
                        _filterInfo.NextUrl = null;    
                    }
                }
                
            }

           
        }


        /// <summary>
        /// With pivot enabled and an object token, PivotJObject expands the object into several
        /// documents, each written as its own row, with the original object passed as the source
        /// for parent columns; arrays and values skip pivoting. Returns true when a row was refused
        /// or the limit was reached, so callers stop.
        /// </summary>
        private bool ProcessDocTokenWithPivotSupport(long maxrecords, JToken docToken, ref bool readMore, bool innerScan = true)
        {
           
            var docJObj = docToken as JObject;
            var allDone = false;

            if (_filterInfo.EnablePivot && docJObj != null)
            {

                
                foreach (var newDoc in JsonHelper.PivotJObject(docJObj, _filterInfo))
                {
                    var shouldBreak = ProcessDocToken(maxrecords, newDoc, ref readMore, innerScan, docJObj);
                    if (shouldBreak)
                    {
                        allDone = true;
                        break;
                    }
                }
            }
            else
            {
                var shouldBreak = ProcessDocToken(maxrecords, docToken, ref readMore, innerScan);
                if (shouldBreak)
                {
                    allDone = true;
                }
            }

            if (allDone){
                return true;
            }

            return false;
        }
        /// <summary>
        /// Writes one row per call. It returns true with readMore false when MaxRows is reached or
        /// AddRowhandler refuses the row, and otherwise false, including after an error that
        /// ExHandler has taken.
        /// </summary>
        private bool ProcessDocToken(long maxrecords, JToken docToken, ref bool readMore, bool innerScan = true, JToken parentTokenForPivot=null, string parentPrefix = "")
        {
            try
            {
                // A limit of 0 means unlimited; with a limit of 100 and 100 rows already accepted,
                // the limit branch is taken and no row is added.
                if (_rowCounter < maxrecords || maxrecords == 0)
                {
                    // The handler is asked before counting, so a refused row is not counted.
                    if (AddRowhandler != null && !AddRowhandler())
                    {
                        readMore = false;
                        return true; //AddRow denied - immediately return - caller will take care finilize
                    }

                    // Counted only after the handler accepts the row.
                    _rowCounter++;

                    int depth = 0;
                    // Scalars, and whole tokens when innerScan is false, are written as a single
                    // value without walking their children.
                    if (docToken is JValue || !innerScan)
                    {
                        SetBufferValue(docToken);
                        SetParentColumnsIfNeeded(depth, _filterInfo, docToken, parentTokenForPivot);

                        // With array flattening on, an array written whole is also expanded into
                        // numbered columns; processOnlyInnerTokens keeps the array itself from
                        // being written a second time.
                        if (_filterInfo.EnableArrayFlattening && docToken.Type == JTokenType.Array)
                        {
                            // The name of the property that holds the array becomes the column
                            // prefix for its flattened items.
                            var pName = JsonHelper.GetParentPropertyName(docToken);

                            ProcessJToken(ref depth, _filterInfo, docToken, pName, docToken, true , null, true);
                        }
                        
                    }
                    else if (_filterInfo.ArrayTransformType ==
                             ArrayTransformType.TransformComplexTwoDimensionalArray
                             || _filterInfo.ArrayTransformType ==
                             ArrayTransformType.TransformKeyValuePivot
                            || _filterInfo.ArrayTransformType ==
                             ArrayTransformType.TransformMultipleColumnsExpressions
                    )
                    {
                        // In transform modes the row's values come from the
                        // ArrayTransRowValueFilter path, or from several expressions, and are
                        // mapped by position onto TransformationColumns.
                        IEnumerable<JToken> tokens;

                        if (_filterInfo.ArrayTransformType ==
                            ArrayTransformType.TransformMultipleColumnsExpressions)
                        {
                            tokens = JsonHelper.GetTokensForMultipleExpressions(_filterInfo, docToken);
                        }
                        else
                        {
                            tokens = docToken.SelectTokens(_filterInfo.ArrayTransRowValueFilter);
                        }

                        // Parent columns are filled before the positional values are written.
                        SetParentColumnsIfNeeded(depth, _filterInfo, docToken, parentTokenForPivot);

                        var tokenIndex = 0;
                        if (tokens != null)
                        {
                            // Tokens are materialised once; when there are fewer than the
                            // configured columns, for example 2 tokens for 3 columns,
                            // GetTokenArrayFor2D supplies a replacement array.
                            var finalTokens = tokens as JToken[] ?? tokens.ToArray();
                            int desiredTokenCount = _filterInfo.TransformationColumns.Count;
                            if (finalTokens.Length < desiredTokenCount)
                            {
                                finalTokens = JsonHelper.GetTokenArrayFor2D(docToken, _filterInfo, finalTokens);
                            }

                            foreach (var tkn in finalTokens)
                            {
                                // Tokens beyond the column count are ignored; with 5 tokens and 3
                                // columns only the first 3 are written.
                                if (tokenIndex + 1 > _filterInfo.TransformationColumns.Count)
                                    break; //Prevent more columns

                                

                                var col = _filterInfo.TransformationColumns[tokenIndex];
                                tokenIndex++;

                                // In XML mode, objects converted from XML that are empty ("{}") or
                                // that contain a nil attribute marker are written as null.
                                if (_filterInfo.IsXmlMode)
                                {
                                    try
                                    {
                                        if (tkn != null && tkn.Type == JTokenType.Object)
                                        {
                                            var srcStr = tkn.ToString();
                                            if (srcStr == "{}" || srcStr.IndexOf(":nil\": \"true\"", StringComparison.Ordinal) > 0)
                                                SetBufferValueWithExpand(null, col, false);
                                            else
                                                SetBufferValueWithExpand(tkn, col, false);
                                        }
                                        else
                                        {
                                            SetBufferValueWithExpand(tkn, col, false);
                                        }
                                    }
                                    catch (BufferException bEx)
                                    {
                                        //There is issue parsing XML sometimes. Probably caused by mess up type conversions. 
                                        //Consider below scenario
                                        //<main><a>asd</a><a>asd</a></main>
                                        //To process above we define JSON Path as  $.main.a and output column as  AUTO(String) , AUTO(DateTime)
                                        //As JSON Reader is straight text based reader so it will try to convert second <a>asd</a> to Date because user asked to do so
                                        //Solution MANUAL(String) ,  MANUAL(String)
                                        //This issue only happens when there is two BUFFER types and if the second doesnt cast it will throw tihs issue. 
                                        //If first column is string then it works fine if next column type is casted automatically to Date type
                                        if (bEx.InnerException is InvalidCastException)
                                        {
                                            // A cast failure wrapped in a buffer error is given
                                            // the same null handling as a direct cast failure.
                                            HandleXmlNullData(col, bEx, tkn);
                                        }
                                        else{
                                            // Any other buffer error is passed on unchanged.
                                            throw;
                                        }

                                    }
                                    catch (InvalidCastException ex)
                                    {
                                        // A direct cast failure gets the same handling: null for
                                        // non-string columns, rethrown for string columns.
                                        HandleXmlNullData(col, ex, tkn);
                                    }

                                    // The XML path has already written this column, so the plain
                                    // write below is skipped.
                                    continue;
                                }
                                
                                SetBufferValueWithExpand(tkn, col, false);
                            }
                        }

                        //Process inner tokens inside array.
                        if (docToken is JObject)
                        {
                            // After the positional columns, the object's own properties are
                            // written through normal property processing.
                            var innerTokens =
                                ((JObject)docToken).Children().Where(x => x.Type == JTokenType.Property);

                            ProcessJTokens(innerTokens, ref depth, _filterInfo, docToken,parentTokenForPivot);
                        }
                    }
                    else
                    {
                        // Default mode walks the children recursively, building column names from
                        // the property path.
                        ProcessJTokens(docToken.Children(), ref depth, _filterInfo, docToken, parentTokenForPivot);
                    }
                }
                else
                {
                    // Row limit reached: readMore false stops the calling loops.
                    readMore = false;    
                    return true; //AddRow denied - immediately return - caller will take care finilize
                }
            }
            catch (Exception ex)
            {

                // The second argument tells the handler whether a row handler is set.
                if (ExHandler != null)
                    ExHandler(ex, (AddRowhandler != null));
                else
                    throw;
            }

            return false;
        }
        /// <summary>
        /// Used after a cast failure in XML mode: non-string columns get null, while for string
        /// columns the error is rethrown. The column must exist in the lookup, since the indexer
        /// throws for a missing key.
        /// </summary>
        private void HandleXmlNullData(string col, Exception ex, JToken token)
        {
            var isStringDataType = SsisCommonUtil.IsStringDataType(_outColInfoLookupByName[col].DataTypeBase);
            if (!isStringDataType)
            {
                SetBufferValue(null, col, false);
            }
            else
            {
                throw ex;
            }
        }


        /// <summary>
        /// Writes a token through normal column lookup with no alias, keeping the current name
        /// prefix.
        /// </summary>
        private void SetBufferValue(JToken tkn, string parentPrefix = "")
        {
            SetBufferValue(tkn, null, false, parentPrefix);
        }

        /// <summary>
        /// Writes a flattened item under its alias in flattening mode, so an item with no matching
        /// column is dropped rather than written.
        /// </summary>
        private void SetBufferValueWithFlattening(JToken tkn, string parentPrefix, string tokenAlias)
        {
            SetBufferValue(tkn, tokenAlias, false, parentPrefix, true);
        }

        /// <summary>
        /// Writes one CSV record as a row, after the optional row filter. It returns true with
        /// readMore false when the limit is reached or the row handler refuses, and false
        /// otherwise, including for rows the filter drops.
        /// </summary>
        private bool ProcessCsvRow(long maxrecords, CsvParserLite parser, ref bool readMore)
        {
            try
            {
                var headers = parser.FieldHeaders;

                // Evaluate row filter (lazy stopping via caller's SetLastPageIfNeeded)
                if (!string.IsNullOrEmpty(_filterInfo.RowFilter) && _csvColumnIndexMap != null)
                {
                    var conditions = _filterInfo.GetRowFilterConditions();
                    if (conditions != null && conditions.Count > 0)
                    {
                        // The evaluator reads field values through the header-name-to-index map.
                        var valueProvider = new CsvRowValueProvider(parser, _csvColumnIndexMap);
                        if (!RowFilterEvaluator.Evaluate(conditions, valueProvider))
                        {
                            // Row doesn't match filter — skip it.
                            // readMore stays true so reading continues;
                            // caller's SetLastPageIfNeeded detects filtered-out
                            // pages without matches and stops when those pages are gone.
                            return false;
                        }
                    }
                }

                // Same limit rule as ProcessDocToken: 0 means unlimited.
                if (_rowCounter < maxrecords || maxrecords == 0)
                {
                    if (AddRowhandler != null && !AddRowhandler())
                    {
                        readMore = false;
                        return true; //AddRow denied - immediately return - caller will take care finilize
                    }

                    _rowCounter++;

                    // Fields are matched to output columns by header name; headers that are not in
                    // the lookup leave colInfo null and are skipped.
                    for (int i = 0; i < headers.Length; i++)
                    {
                        string val = parser.GetField(i);
                        string name = headers[i];

                        IColumnInfo colInfo;
                        _outColInfoLookupByName.TryGetValue(name, out colInfo);

                        if (colInfo != null)
                        {
                            // With a culture set, Double and Single columns are parsed in that
                            // culture, so "1,5" under a comma-decimal culture becomes 1.5; text
                            // that does not parse is passed on as a string.
                            if (_filterInfo.CsvOptions.CurrentCulture != null)
                            {
                                if (colInfo.DataTypeBase == SsisDataType.Double || colInfo.DataTypeBase == SsisDataType.Single)
                                {
                                    bool valid;
                                    var dVal = CommonUtil.TryParseDouble(val, _filterInfo.CsvOptions.CurrentCulture, out valid);
                                    if (valid)
                                    {
                                        SetBufferValueEx(dVal, colInfo, name, name);
                                        continue;
                                    }
                                    else
                                        SetBufferValueEx(val, colInfo, name, name);

                                    continue;
                                }
                            }
                            

                            // Date columns try the configured exact format first, then an
                            // invariant-culture parse, and finally pass the raw text.
                            if (colInfo.DataTypeBase == SsisDataType.DateTime || colInfo.DataTypeBase == SsisDataType.DateTime2)
                            {
                                DateTime dt;

                                if (_filterInfo != null && _filterInfo.DateParseHandling == TelriTor.Common.DateParseHandling.DateTime && !string.IsNullOrEmpty(_filterInfo.DateFormatString))
                                {
                                    // RoundtripKind keeps any offset or kind present in the text.
                                    if (DateTime.TryParseExact(val, _filterInfo.DateFormatString, null, DateTimeStyles.RoundtripKind, out dt))
                                    {
                                        SetBufferValueEx(dt, colInfo, name, name);
                                    }
                                    else 
                                    if (DateTime.TryParse(val, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out dt))
                                    {
                                        SetBufferValueEx(dt, colInfo, name, name);
                                    }
                                    else
                                    {
                                        SetBufferValueEx(val, colInfo, name, name);
                                    }
                                }
                                else if (DateTime.TryParse(val, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out dt))
                                {
                                    SetBufferValueEx(dt, colInfo, name, name);
                                }
                                else
                                {
                                    SetBufferValueEx(val, colInfo, name, name);
                                }

                            }
                            else //Pass as string
                            {
                                // Other types are passed as the raw string for SetBufferValueEx to
                                // convert.
                                SetBufferValueEx(val, colInfo, name, name);
                            }
                            
                           
                        }
                        
                    }
                   
                }
                else
                {
                    readMore = false;
                    return true; //AddRow denied - immediately return - caller will take care finilize
                }
            }
            catch (Exception ex)
            {
                // Same error contract as ProcessDocToken.
                if (ExHandler != null)
                    ExHandler(ex, (AddRowhandler != null));
                else
                    throw;
            }
            return false;
        }
        /// <summary>
        /// In key-value pivot mode, a token with children is expanded so each property goes to the
        /// column "alias.propName"; alias "attrs" with {"a":1} writes column "attrs.a". A child
        /// that is not a property makes the whole token go under the alias itself. Other modes
        /// write the token directly.
        /// </summary>
        private void SetBufferValueWithExpand(JToken tkn, string tknAlias,  bool isParentColLookup, string parentPrefix="", bool flatteningMode= false)
        {
            if (_filterInfo != null && _filterInfo.ArrayTransformType == ArrayTransformType.TransformKeyValuePivot )
            {   
                if(tkn!=null && tkn.Children().Any()){
                    var childrens = tkn.Children();
                    
                    foreach (JToken children in childrens)
                    {
                        var prop = children as JProperty;
                        if (prop != null)
                        {
                            SetBufferValue(children, tknAlias + '.' + prop.Name, isParentColLookup, parentPrefix, flatteningMode);
                        }
                        else
                        {
                            SetBufferValue(tkn, tknAlias, isParentColLookup, parentPrefix, flatteningMode);
                        }
                    }
                    
                }else
                {
                    SetBufferValue(tkn, tknAlias, isParentColLookup, parentPrefix, flatteningMode);
                    return;
                }
            }
            else
            {
                SetBufferValue(tkn, tknAlias, isParentColLookup, parentPrefix, flatteningMode);
            }
            
        }

        /// <summary>
        /// Central writer: picks the column name and value for a token based on raw output mode,
        /// the array transform type and the parent-lookup flag, then calls SetBufferValueEx.
        /// </summary>
        private void SetBufferValue(JToken tkn,  string tknAlias, bool isParentColLookup,string parentPrefix="", bool flatteningMode=false)
        {

            
            // Raw output mode writes a scalar to an unnamed column; in XML mode the value is
            // written as-is when ConvertFormat is set, and otherwise converted to XML text, with
            // the original filter when one exists.
            if (_filterInfo!=null && _filterInfo.EnableRawOutputMode && tkn is JValue)
            {
                if (_filterInfo.IsXmlMode)
                {
                    if (_filterInfo.ConvertFormat)
                    {
                        SetBufferValueEx(((JValue)tkn).Value, null, "", "")  ;
                        return;
                    }
                    if (string.IsNullOrEmpty(_filterInfo.OriginalFilter))
                    {
                        var strVal = JsonHelper.ConvertJsonToXmlFromJVal(tkn,false, null, null, _filterInfo.IndentOutput);
                        SetBufferValueEx(strVal, null, "", "");
                    }
                    else
                    {
                        var strVal = JsonHelper.ConvertJsonToXmlFromJVal(tkn, false, null, null, _filterInfo.IndentOutput, filter: _filterInfo.OriginalFilter);
                        SetBufferValueEx(strVal, null, "", "");
                    }
                    
                    return;
                }
                SetBufferValueEx(((JValue) tkn).Value, null, "", "");
                return;
            }
            
            object val = null;

            //Cast all inner columns if needed , Example => $.items[*].*
            if (_filterInfo != null && _filterInfo.ArrayTransformType != ArrayTransformType.None && _filterInfo.ArrayTransformType!= ArrayTransformType.TransformPivotColumnlessArray && !isParentColLookup)
            {
                // Positional modes: the i-th child goes to the i-th TransformationColumn, so
                // columns [a,b,c] with token [1,2] give a=1, b=2, c=null.
                if (_filterInfo.ArrayTransformType == ArrayTransformType.TransformSimpleTwoDimensionalArray ||
                    _filterInfo.ArrayTransformType == ArrayTransformType.TransformColumnslessArray || _filterInfo.ArrayTransformType == ArrayTransformType.TransformJsonLineArray)
                {
                    int tokenIndex = 0;
                    bool outOfRange = false;
                    foreach (var col in _filterInfo.TransformationColumns)
                    {
                        JToken tkn2 = null;

                        if (!outOfRange)
                        {
                            try
                            {
                                // ElementAt throws past the end; the catch confirms the index
                                // really exceeds the count, then marks out-of-range for this and
                                // every later column.
                                tkn2 = tkn.ElementAt(tokenIndex);
                            }
                            catch (ArgumentOutOfRangeException ex)
                            {

                                if (tokenIndex >= tkn.Count())
                                {
                                    outOfRange = true;
                                }
                                else
                                {
                                    // An out-of-range error whose index is inside the token's
                                    // count is passed on.
                                    throw;
                                }
                            }
                            
                        }

                        if (outOfRange)
                        {
                            val = null;
                        }
                        else
                        {
                            // Scalars are unwrapped; nested objects or arrays are written as their
                            // JSON text.
                            var tknValue = tkn2 as JValue;
                            if (tknValue != null)
                            {
                                val = tknValue.Value;
                            }
                            else
                            {
                                val = tkn2.ToString();
                            }
                        }
                        

                        // Columns missing from the lookup are skipped, but the index still
                        // advances so later positions stay aligned.
                        if (_outColInfoLookupByName.ContainsKey(col)) {
                            SetBufferValueEx(val, _outColInfoLookupByName[col], col, col);
                        }
                            
                        tokenIndex++;
                    }
                }
                else if (_filterInfo.ArrayTransformType ==
                         ArrayTransformType.TransformComplexTwoDimensionalArray 
                         || _filterInfo.ArrayTransformType == ArrayTransformType.TransformMultipleColumnsExpressions)
                {
                   

                    // Complex 2D and multiple-expression modes write the token under its alias:
                    // scalars unwrapped, properties resolved by SetBufferValueForProp, other
                    // containers passed whole.
                    var tknValue = tkn as JValue;
                    if (tknValue != null)
                    {
                        if (_outColInfoLookupByName.ContainsKey(tknAlias))
                        {
                            SetBufferValueEx(tknValue.Value, _outColInfoLookupByName[tknAlias], tknAlias, tknAlias);
                        }
                    }
                    else
                    {
                        //We can only cast self value not Json(Object/Array)
                        var tknJProp = tkn as JProperty;
                        if (tknJProp != null)
                        {
                            SetBufferValueForProp(tknAlias, parentPrefix, tknJProp);
                        }
                        else if (_outColInfoLookupByName.ContainsKey(tknAlias))
                        {
                            SetBufferValueEx(tkn, _outColInfoLookupByName[tknAlias], tknAlias, tknAlias);
                        }

                    }
                }
                else if (_filterInfo.ArrayTransformType == ArrayTransformType.TransformKeyValuePivot)
                {
                  

                    // Key-value pivot mode follows the same alias rules as the complex modes
                    // above.
                    var tknValue = tkn as JValue;
                    if (tknValue != null)
                    {
                        if (_outColInfoLookupByName.ContainsKey(tknAlias))
                        {
                            SetBufferValueEx(tknValue.Value, _outColInfoLookupByName[tknAlias], tknAlias, tknAlias);
                        }
                    }
                    else
                    {
                        //We can only cast self value not Json(Object/Array)
                        var tknJProp = tkn as JProperty;
                        if (tknJProp != null)
                        {
                            SetBufferValueForProp(tknAlias, parentPrefix, tknJProp);
                        }
                        else if (_outColInfoLookupByName.ContainsKey(tknAlias))
                        {
                            SetBufferValueEx(tkn, _outColInfoLookupByName[tknAlias], tknAlias, tknAlias);
                        }
                        
                    }
                }
            }
            else
            {
                // GetFilteredJValue resolves the column name, value and metadata; when it returns
                // true, the lookup is retried once with alias set to parentPrefix plus the found
                // column and the parent-lookup flag on, and if that also returns true nothing is
                // written.
                string finalColumn;
                object finalValue;
                IColumnInfo colInfoNew;
                string finalParentPrefix;
                if (JsonHelper.GetFilteredJValue(tkn, out finalColumn, out finalValue, out colInfoNew, _outColInfoLookupByName, _filterInfo, tknAlias, out finalParentPrefix, isParentColLookup,parentPrefix,flatteningMode))
                {
                    tknAlias = parentPrefix + finalColumn;
                    isParentColLookup = true; //Dont check again just ignore condition
                    if (JsonHelper.GetFilteredJValue(tkn, out finalColumn, out finalValue, out colInfoNew, _outColInfoLookupByName, _filterInfo, tknAlias, out finalParentPrefix, isParentColLookup))
                        return;

                }
                // In flattening mode a value with no matching column is dropped; otherwise it is
                // written even when no column info was found.
                if (!(colInfoNew == null && flatteningMode))
                {
                    SetBufferValueEx(finalValue, colInfoNew, finalColumn, finalParentPrefix);
                }
            }
        }
        /// <summary>
        /// Writes a property's value under its alias; with no alias the name is prefix plus
        /// property name, so "customer." and "id" give "customer.id". Names not in the lookup are
        /// ignored, scalars are unwrapped and containers are passed as tokens.
        /// </summary>
        private void SetBufferValueForProp(string tknAlias, string parentPrefix, JProperty tknJProp)
        {
            if (tknAlias == null)
                tknAlias = parentPrefix + tknJProp.Name;

            if (_outColInfoLookupByName.ContainsKey(tknAlias))
            {

                var tknValue2 = tknJProp.Value as JValue;
                if (tknValue2 != null)
                {
                    SetBufferValueEx(tknValue2.Value, _outColInfoLookupByName[tknAlias], tknAlias, tknAlias);
                }
                else
                {
                    SetBufferValueEx(tknJProp.Value, _outColInfoLookupByName[tknAlias], tknAlias, tknAlias);
                }

            }
        }
        /// <summary>
        /// Fills parent columns, when allowed, then processes each token in order with the same
        /// prefix and depth.
        /// </summary>
        private void ProcessJTokens(IEnumerable<JToken> tokens, ref int depth, JsonFilterInfo filterInfo, JToken docToken, JToken parentTokenForPivot=null, string parentPrefix = "", bool flatteningMode = false, bool setParentCols = true)
        {

            if (setParentCols)
            {
                SetParentColumnsIfNeeded(depth, filterInfo, docToken, parentTokenForPivot);
            }
            
            foreach (var tkn in tokens)
            {
                ProcessJToken(ref depth, filterInfo, docToken, parentPrefix, tkn, flatteningMode);
            }
        }

        /// <summary>
        /// Recursive walker: a property counts as its value's type, objects recurse one level
        /// deeper with an extended name prefix, and values or arrays are written, with arrays
        /// optionally flattened into numbered columns.
        /// </summary>
        private void ProcessJToken(ref int depth, JsonFilterInfo filterInfo, JToken docToken, string parentPrefix, JToken tkn, bool flatteningMode = false, string tokenAlias=null, bool processOnlyInnerTokens=false)
        {
            JProperty jProp;
            var tknType = GetTokenType(tkn, out jProp);
            if (tknType == JTokenType.Comment)
            {
                return;
            }
            if (tknType == JTokenType.Object)
            {
                // Depth counts object nesting for the LevelsToScan limit and is restored
                // afterwards so siblings see the same level.
                depth++;

                var p = parentPrefix;
                // Only named properties extend the prefix; an object sitting directly in an array
                // keeps the prefix passed in.
                if (tkn.Type == JTokenType.Property)
                {
                    var propName = jProp.Name;
                    p = GetParentPrefix(filterInfo, parentPrefix, propName);

                }
                if (!ShouldSkipThisTokenProcess(depth, tkn))
                    ProcessJTokens(tkn.Children(), ref depth, filterInfo, docToken, null, p,flatteningMode);

                depth--;

            }
            else //Value or Array type
            {
                if (!ShouldSkipThisTokenProcess(depth, tkn))
                {
                    // In flattening mode the value is written under the alias;
                    // processOnlyInnerTokens skips writing the container itself.
                    if (flatteningMode)
                    {
                        if(!processOnlyInnerTokens)
                            SetBufferValueWithFlattening(tkn, parentPrefix, tokenAlias);
                    }
                    else{
                        SetBufferValue(tkn, parentPrefix);
                    }

                    //Enable array flattening
                    if (tknType == JTokenType.Array && _filterInfo != null && _filterInfo.EnableArrayFlattening)
                    {
                        IEnumerable<JToken> childs = null;
                        var jProp2 = tkn as JProperty;
                        JArray jAr = null;
                        if (jProp2==null)
                        {
                            jAr = tkn as JArray;
                        }

                        // Flattening needs either a property with a value or a bare array.
                        if ((jProp2 != null && jProp2.Value != null) || jAr != null)
                        {
                            
                            int counter = 0;
                            
                            
                            string propName;
                            string prefixWithPropName;
                            if (jProp2 != null)
                            {
                                propName = jProp2.Name;
                                // Items are capped by MaxArrayItemsToFlatten before being
                                // enumerated.
                                childs = jProp2.Value.Children().Take(_filterInfo.MaxArrayItemsToFlatten);
                                prefixWithPropName = GetParentPrefix(filterInfo, parentPrefix,  propName);
                            }
                            else
                            {
                                
                                childs = jAr.Children().Take(_filterInfo.MaxArrayItemsToFlatten);
                                prefixWithPropName = GetParentPrefix(filterInfo, parentPrefix, ""); 
                            }
                            


                            // Single-column mode joins all items into one value, multiple-column
                            // mode gives each item its own columns, and OutputBoth does both.
                            bool processSingleMode = _filterInfo.ArrayFlatteningMode == ArrayFlatteningMode.OutputSingleColumn
                                                     || _filterInfo.ArrayFlatteningMode == ArrayFlatteningMode.OutputBoth;
                            bool processFlattenMode = _filterInfo.ArrayFlatteningMode == ArrayFlatteningMode.OutputMultipleColumns 
                                || _filterInfo.ArrayFlatteningMode == ArrayFlatteningMode.OutputBoth;

                            StringBuilder sbSingleMode=null;
                            if (processSingleMode)
                            {
                                sbSingleMode = new StringBuilder();

                            }
                            foreach (var c in childs)
                            {
                                counter++;

                                // More than 200 items throw regardless of the cap, so with
                                // MaxArrayItemsToFlatten at 500 a 250-item array fails on item
                                // 201, while a 150-item array succeeds.
                                if (counter > 200)
                                {
                                    throw new Exception("Too many array items to flatten. MaxArrayItemsToFlatten must be less than " + 200);
                                }

                                if (processSingleMode)
                                {
                                    // Each item is appended to the combined single-column text
                                    // together with its 1-based position.
                                    JsonEntity.AppendSingleModeValue(counter, sbSingleMode, c);
                
                                }

                                if (processFlattenMode)
                                {

                                    //Scalar Array Recurrsion Fix , Example, StringArray[0][0][0] or [[["T"]]] to have unique pre fix(without it we get StringArray a , StringArray a) anyway if filter define StringArray[*][*][*] it works
                                    if (c is JValue || c.Type == JTokenType.Array)
                                    {
                                        var prefix = GetParentPrefix(filterInfo, prefixWithPropName, counter.ToString(), false);
                                        ProcessJToken(ref depth, filterInfo, jProp2, prefix, c, true, prefix);

                                    }
                                    else
                                    {
                                        var prefix = GetParentPrefix(filterInfo, prefixWithPropName, counter.ToString(), true);
                                        ProcessJToken(ref depth, filterInfo, jProp2, prefix, c, true);
                                    }
                                }

                            }
                            
                            if (processSingleMode)
                            {
                                // The combined text is written as one synthetic value under the
                                // column name that SingleModeColumnName builds from the array's
                                // prefix.
                                string synthProperties = JsonEntity.SingleModeColumnName(prefixWithPropName);
                                ProcessJToken(ref depth, filterInfo, jProp2, synthProperties, new JValue(sbSingleMode.ToString()), true, synthProperties);
                            }

                            
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Appends a property name to a prefix using ElementScopeSeparator when set, after
        /// FixElementScope adjusts the name, or "." otherwise; "" plus "address" gives "address.",
        /// and appendScope false drops the trailing separator.
        /// </summary>
        private static string GetParentPrefix(JsonFilterInfo filterInfo, string parentPrefix, string propName, bool appendScope=true)
        {
            if (filterInfo != null &&
                !string.IsNullOrEmpty(filterInfo.ElementScopeSeparator))
            {
                return parentPrefix + JsonFilterInfo.FixElementScope(filterInfo, propName) +
                                    (appendScope ? filterInfo.ElementScopeSeparator : string.Empty);
            }

            return  parentPrefix + propName +
                                (appendScope ? TokenSap : string.Empty);
        }

        /// <summary>
        /// Applies only with an advanced filter: tokens at or below LevelsToScan are skipped (with
        /// LevelsToScan 2, depth 2 is skipped), and otherwise properties are checked against the
        /// property exclude rule.
        /// </summary>
        private bool ShouldSkipThisTokenProcess(int depth, JToken tkn)
        {
            bool skipToken = false;

            if (_filterInfo != null && _filterInfo.HasAdvancedFilter)
            {
                if (_filterInfo.LevelsToScan > 0 && (depth) >= _filterInfo.LevelsToScan)
                {
                    skipToken = true;
                }
                else 
                {
                    //If node is property then check exclude filter
                    var prop = tkn as JProperty;
                    if (prop != null)
                    {
                        if (_filterInfo.ShouldSkipThisProperty(prop.Name))
                        {
                            skipToken = true;    
                        }
                    }
                }
                
            }

            return skipToken;
        }


        /// <summary>
        /// Writes parent columns only at the top level, with the option on and a filter present.
        /// With a nested array filter the parent properties are recomputed from the pivot source or
        /// the row token; each is written with the parent-lookup flag so transform branches are
        /// bypassed.
        /// </summary>
        private void SetParentColumnsIfNeeded(int depth, JsonFilterInfo filterInfo, JToken docToken, JToken parentTokenForPivot=null)
        {
            if (depth == 0 && filterInfo.IncludeParentColumns && !string.IsNullOrEmpty(filterInfo.GetFilter()))
            {
                var pParentProps = filterInfo.ParentProps;
                if (filterInfo.HasNestedArrayFilter)
                {
                    try
                    {
                        if (filterInfo.EnablePivot && parentTokenForPivot !=null)
                        {
                            
                            pParentProps = filterInfo.GetParentPropsForToken(parentTokenForPivot);
                        }
                        else
                        {
                            pParentProps = filterInfo.GetParentPropsForToken(docToken);
                        }
                        
                    }
                    catch (Exception ex)
                    {
                        //Better error message to handle exception via nested arary suppot $.Colors.Rank[*]
                        if (docToken.Path.EndsWith("]"))
                            throw new Exception(
                          "Error occurred while processing parent columns relative to specified JSON Path. To avoid this error try any of the following\r\n" +
                                "You may disable [Include parent columns] option\r\n" +
                                "--- OR ---\r\n" +
                                "Make sure your JSON Path ends with [*] if you are extracting data from array (example $.Stores[*].Customers[*] )\r\n" +
                                "\r\n" +
                                "If you still getting error then contact us via support@vendor.example");
                        throw;
                    }
                    
                }

                if (pParentProps != null)
                {
                    foreach (var p in pParentProps)
                    {
                        var val = p.Value;
                        var colName = p.Key;
                        SetBufferValue(val, colName,true);
                    }
                }
                
            }
        }

        /// <summary>
        /// A property reports its value's type, so "name": {...} is handled as an object and
        /// "tags": [...] as an array, with the property returned through jProp.
        /// </summary>
        private JTokenType GetTokenType(JToken tkn, out JProperty jProp)
        {
            jProp = null;
            if (tkn.Type == JTokenType.Property)
            {
                jProp = (JProperty)tkn;
                return jProp.Value.Type;
            }
            return tkn.Type;
        }

        #region "Source File Handling"

        /// <summary>
        /// Reads every source resolved from _path.
        /// </summary>
        internal void ProcessPath()
        {
            ProcessPath(null);
        }




       
        /// <summary>
        /// A supplied list is read as direct paths; otherwise GetFileList resolves the sources and
        /// their access mode from _path. Reading stops once the shared row counter reaches MaxRows.
        /// </summary>
        internal void ProcessPath( IEnumerable<string> fileList)
        {

            FileValueAccessMode newAccessMode = FileValueAccessMode.DirectPath;
            
            if (fileList == null)
            {
                fileList = JsonHelper.GetFileList(this._path, out newAccessMode,  _filterInfo, _httpRequestInfo);
            }

            foreach (var file in fileList)
            {
                ProcessPath(file, newAccessMode, MaxRows);
       
                if (MaxRows > 0 && _rowCounter >= MaxRows ){
                    break;
                }
            }
        }
       
        /// <summary>
        /// Reads one source, following pages until pagination ends or the row limit is reached;
        /// returns the cumulative row count, not the count for this source alone.
        /// </summary>
        private long ProcessPath(string pathOrUrl, FileValueAccessMode newAccessMode, long maxRows)
        {
            // The multipart flag is reset before each source so an earlier response's state is not
            // reused.
            if(_httpRequestInfo != null)
                _httpRequestInfo.SetMultiPartStreamFlag(false);  //REST, non WebClient sets this flag

            string docText = pathOrUrl;


            if (!string.IsNullOrEmpty(docText))
            {
                Logger.FireInfo("Reading data from: " + docText);
            }

            bool nextPageExists = true;
            bool isHttpUri = false;
            bool isLocalFile = false;
            bool isScriptMode = false;
            // Text starting with "cmd:>" is treated as script mode: it is read as a direct path,
            // never counted as a local file, and gets no page placeholder replacement.
            if (docText != null && docText.StartsWith("cmd:>" ))
            {
                isScriptMode = true;
                newAccessMode = FileValueAccessMode.DirectPath;
            }
                
            // Anything that is not a URI is a local file, and its path and name are recorded.
            if (!isScriptMode && !WebUtil.IsUri(pathOrUrl))
            {
                isLocalFile = true;
                _currentFilePath = pathOrUrl;
                _currentFileName = Path.GetFileName(pathOrUrl);
            }                
                while (nextPageExists)
                {
                    // Cancellation is checked before each page.
                    _filterInfo?.CancelCheck();

                    // For remote sources in non-default paging mode, page placeholders are
                    // replaced in the current URL and the page number becomes the current file
                    // name.
                    if (!isScriptMode && _filterInfo.PagingMode != RestApiPagingMode.Default && !isLocalFile)
                    {
                        if (docText != null)
                        {
                            docText = _filterInfo.PagingInfo.ReplacePathPlaceholders(docText);
                        }
                        
                        _currentFilePath = docText;
                        _currentFileName = _filterInfo.PagingByUrlCurrentPage.ToString();
                    }
                    

                    // A new reader is opened for each page and also stored in _stream while it is
                    // read.
                    using (TextReader tr = GetTextStream(newAccessMode, docText))
                    {
                        _stream = tr;
                        ProcessStream(tr);
                        _stream.Close();

                    }
                    // The response is closed before the next page is requested.
                    WebUtil.CloseResponse(_httpRequestInfo);

                    // The shared counter makes this check cover rows from earlier files as well.
                    if(maxRows > 0 && _rowCounter >= maxRows)
                    {
                        Logger.FireInfo("Maximum rows reached: Max row limit set to => " + maxRows);
                        break;
                    }
                    
                    // UpdateNextUrl moves docText to the next page, based on the original
                    // pathOrUrl, and reports whether one exists.
                    if (!_filterInfo.SupportPagination())
                    {
                        nextPageExists = false;
                    }else{
                        nextPageExists = JsonHelper.UpdateNextUrl(ref docText, _filterInfo, pathOrUrl);    
                    }

                    // A missing URL is logged as a warning and does not stop execution.
                    if (_httpRequestInfo != null && _httpRequestInfo.UrlNotFoundFlag)
                    {
                        Logger.FireWarning(string.Format("Url not found (Continue execution because ContinueIfUrlNotFound = true) => {0}", docText));
                    }

                    if (isLocalFile && EnableArchiveFile)
                    {
                        AddToArchiveFile(_currentFilePath);
                    }
                
            }

           

            return _rowCounter;
        }

        private void AddToArchiveFile(string currentFilePath)
        {
        }

        private bool EnableArchiveFile
        {
            get;
            set;
        }

        private Dictionary<string, XmlAttribute> GetConvertExtraAttrsLookup()
        {
            return null;
        }

        private Func<string, Dictionary<string, XmlAttribute>, string> GetConvertFunction()
        {
            return null;
        }

        
        #endregion
    }
}
