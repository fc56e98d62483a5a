/*
 * Reads CSV text through CsvHelper and re-emits each record as a JSON object string, exposed as a
 * TextReader. CsvParserLite builds a CsvConfiguration from CsvGenArgs, resolves column headers on
 * the first Read (taken from the first record or synthesized as Column1..N), skips leading rows
 * and enforces a row limit. CsvToJsonTextReader pulls one record at a time from it, converts it to
 * text like {"a":1,"b":"x"}, and serves characters from that buffer until it is used up before
 * fetching the next. Consecutive objects are served back to back with no separator or enclosing
 * array.
 */
using CsvHelper;
using CsvHelper.Configuration;
using System;
using System.Globalization;
using System.IO;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.Common.Text;

namespace TelriTor.Json
{
    public class CsvParserLite : IDisposable
    {
        /// <summary>
        /// Kept so the header-exception handler can probe the underlying text directly for end of
        /// input.
        /// </summary>
        TextReader _stream;
        CsvReader _csvReader;
        bool _metaMode;
        CsvGenArgs _csvArgs;
        /// <summary>
        /// A value of zero or less means no row limit, since HasMoreRows only enforces it when
        /// positive.
        /// </summary>
        long _maxRows = -1;
        CsvConfiguration _config;

        /// <summary>
        /// Only builds the configuration and reader; no records are consumed until the first Read
        /// resolves the headers.
        /// </summary>
        public CsvParserLite(TextReader stream, JsonFilterInfo fi, long maxrows)
        {
            var csvArgs = fi.CsvOptions;
            _metaMode = fi.MetaDataMode;
            _csvArgs = csvArgs;
            _maxRows = maxrows;
            _stream = stream;
            _config = CreateCsvConfiguration(csvArgs);
            _csvReader = new CsvReader(stream, _config);
        }

        /// <summary>
        /// CsvThrowErrorOnColumnMismatch drives both WillThrowOnMissingField and
        /// DetectColumnCountChanges, so one option makes short rows and changed column counts fail
        /// with the CsvBadDataException that Read rewraps.
        /// </summary>
        internal static CsvConfiguration CreateCsvConfiguration(CsvGenArgs csvOptions)
        {
            CsvConfiguration config = new CsvConfiguration
            {
                Delimiter = csvOptions.ColumndelimiterCompiled,
                HasHeaderRecord = csvOptions.FirstRowHasColumnNames,
                Encoding = csvOptions.Encoding,

                AllowComments = csvOptions.CsvAllowComments,
                BadDataCallback = null,
                IgnoreBlankLines = csvOptions.CsvIgnoreBlankLines,
                SkipEmptyRecords = csvOptions.CsvSkipEmptyRecords,
                IgnoreReadingExceptions = csvOptions.CsvIgnoreReadingExceptions,
                TrimFields = csvOptions.CsvTrimFields,
                IgnoreQuotes = csvOptions.CsvIgnoreQuotes,
                WillThrowOnMissingField = csvOptions.CsvThrowErrorOnColumnMismatch,
                DetectColumnCountChanges = csvOptions.CsvThrowErrorOnColumnMismatch
             };


            if (csvOptions.CurrentCulture != null)
            {
                config.CultureInfo = csvOptions.CurrentCulture;
            }

            // Only the first character of CsvCommentChar is used, so it must be non-empty whenever
            // comments are allowed.
            if (config.AllowComments)
            {
                config.Comment = csvOptions.CsvCommentChar[0];
            }

            // Same rule for the quote: CsvQuoteChar must be non-empty unless quotes are ignored.
            if (!config.IgnoreQuotes)
            {
                config.Quote = csvOptions.CsvQuoteChar[0];
            }

            if (csvOptions.CurrentCulture != null)
            {
                config.CultureInfo = csvOptions.CurrentCulture;
            }

            if (!string.IsNullOrEmpty(csvOptions.CsvSkipRowRegEx) )
            {
                // The test runs per field, not on the raw line: with pattern ^# the row [a, #x] is
                // skipped because its second field matches.
                config.ShouldSkipRecord =  row=> //Skip if ANY column matched
                {
                    foreach (string column in row)
                    {
                        if (RegxHelper.IsMatch(column,csvOptions.CsvSkipRowRegEx))
                            return true;
                    }

                    return false;
                };
            }

            return config;
        }

        /// <summary>
        /// Returns true with a new current record, or false at end of data, past the row limit, or
        /// when no header could be resolved. Headers must be resolved first because
        /// GetColumnHeaders itself consumes records. Any false result before a record was counted
        /// throws unless CsvIgnoreBlankFile is set.
        /// </summary>
        public bool Read()
        {


            // HasMoreRows runs only after headers exist; it may read and discard CsvSkipRows
            // records and counts them in _linesRead.
            if (!ReadHeader() || !HasMoreRows())
            {
                ThrowIfBlankFile();
                return false;
            }

            try
            {
                //CsvHelper will ReadHeader Automatically from csvReader.Read()
                //however for case of no headers we will lose first row 
                //since it use as headers 
                //so we need to start reading from 1st row (therefore csvReader.Read() will no be called once only)
                if (_linesRead == 0 && !_csvReader.Configuration.HasHeaderRecord)
                {
                    // A null record means the probe read made while building ColumnN headers found
                    // nothing.
                    if (_csvReader.CurrentRecord == null)
                    {
                        ThrowIfBlankFile();
                        return false;
                    }

                }
                else
                {
                    if (!_csvReader.Read())
                    {
                        ThrowIfBlankFile();
                        return false;
                    }

                }
            }
            catch (CsvHelper.CsvReaderException ex)
            {
                //Special case when CSV has no headers
                //CsvHelper use first line as headers and read next line
                //So we need to make sure else detect correctly if no headers case
                if (ex.Message.Contains("No header record was found"))
                {
                    // One character is read straight from the source; -1 means it is exhausted,
                    // which tells a zero-byte file apart from one holding only a header line.
                    int c = _stream.Read();

                    if (_csvArgs.CsvIgnoreBlankFile && c == -1)
                        return false;

                    //Files empty means 0 bytes
                    //Fils containing only header must contain new line and it will always produce position >0
                    //for empty we will get c=-1
                    if (c == -1 && _linesRead <= 0)
                    {
                        throw new CsvHelper.CsvReaderException("No header record was found. Make sure file is not empty. To allow empty file enable [Allow empty file (No record)] option under error handling options");
                    }
                }

                // Any other header failure, or a non-empty file, rethrows the original exception.
                throw;
            }
            catch (CsvHelper.CsvBadDataException)
            {
                //Try to get meta data to throw more meaningful error message

                int headerLen = 0, fieldColCount = 0;
                // Counts stay 0 when unavailable; a 3-column header with a 4-field row reports
                // Expected 3/ Actual 4 along with the line number and raw text.
                if (_csvReader.FieldHeaders != null)
                    headerLen = _csvReader.FieldHeaders.Length;

                if (_csvReader.CurrentRecord != null)
                    fieldColCount = _csvReader.CurrentRecord.Length;

                throw new CsvHelper.CsvBadDataException(string.Format("Error at Line# {0} [{1}] - Column count mismatch [Expected {2}/ Actual {3}]. Turn Off ThrowErrorOnColumnCountMismatch option to ignore this error. Raw Data: {4}", _csvReader.Row, _csvReader.CurrentRecord[0], headerLen, fieldColCount, _csvReader.Parser.RawRecord));
            }

            // Counts returned records plus skipped rows; ThrowIfBlankFile and the row limit both
            // depend on it.
            _linesRead++;

            return true;
        }

        /// <summary>
        /// True once _fields is cached; otherwise it resolves headers and returns false when input
        /// ends first.
        /// </summary>
        bool ReadHeader()
        {
            if (_fields != null)
                return true;

            if (GetColumnHeaders() == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Throws only while nothing has been counted, so an empty result after real rows just ends
        /// reading.
        /// </summary>
        void ThrowIfBlankFile()
        {

            if (_linesRead == 0 && !_csvArgs.CsvIgnoreBlankFile)
            {
                throw new Exception("No records found. Make sure file is not empty. To allow empty file enable [Allow empty file (zero bytes)] option under error handling options");
            }
        }

        /// <summary>
        /// With CsvTreatBlankAsNull an empty field becomes null, which the JSON converter writes as
        /// null rather than an empty string.
        /// </summary>
        public string GetField(int i)
        {
            string val = _csvReader.GetField(i);

            if (_csvArgs != null && _csvArgs.CsvTreatBlankAsNull && val == string.Empty)
                val = null;

            return val;
        }


        string[] CurrentRecord => _csvReader.CurrentRecord;

        string[] _fields;
        long _linesRead = 0;
        /// <summary>
        /// Resolves headers lazily, so the first access can consume records from the reader.
        /// </summary>
        public string[] FieldHeaders => GetColumnHeaders();
        bool _disposed = false;

        /// <summary>
        /// Checks the limit first, then on early calls reads and discards records until linesRead
        /// reaches CsvSkipRows, returning false if input ends meanwhile. Because skipped rows share
        /// the counter, maxRows 5 with CsvSkipRows 2 yields three data rows: skipping lifts the
        /// count to 2, then three reads reach 5.
        /// </summary>
        internal static bool HasMoreRows(long maxRows, ref long linesRead, CsvGenArgs csvArgs, CsvReader csvReader)
        {
            if (maxRows > 0 && linesRead >= maxRows) return false;

            if (csvArgs.CsvSkipRows > 0)
            {
                if (linesRead < csvArgs.CsvSkipRows)
                {
                    while (linesRead < csvArgs.CsvSkipRows)
                    {
                        if (!csvReader.Read())
                            return false;

                        linesRead++;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// With a header record it skips CsvSkipHeaderCommentRows records, reads one and adopts it
        /// as names, trimming them if asked. Without one it skips likewise, then reads the first
        /// data record only to size the names: three fields give Column1, Column2, Column3, and
        /// that record stays current for Read to return. Null means input ended first.
        /// </summary>
        string[] GetColumnHeaders()
        {
            if (_fields != null) return _fields;

            if (_csvReader.Configuration.HasHeaderRecord)
            {
                // SkipRows returns true on end of input, which here means no header exists.
                if (_csvArgs.CsvSkipHeaderCommentRows > 0)
                {
                    if (SkipRows(_csvArgs.CsvSkipHeaderCommentRows))
                        return null;
                }
                
                //if CSV has a header but header not yet read, Read header by reading first record
                if (!_csvReader.Read()) return null;

                // Read must come first to make the record current; ReadHeader then takes it as the
                // field names.
                _csvReader.ReadHeader();
                _fields = _csvReader.FieldHeaders;

                if (_csvArgs.CsvTrimHeaders)
                {
                    for (int i = 0; i < _fields.Length; i++)
                    {
                        // Trims in place in the array taken from FieldHeaders, so every later
                        // lookup sees the trimmed names.
                        _fields[i] = _fields[i].Trim();
                    }
                }

            }
            else
            {
                //If skip header comment rows then we might have cases to start reading
                //comment rows from 2nd or 3rd line rather than 1st line in CSV file
                //And we do not want comment rows to consider as Header rows.
                //So we skip again like above condition  
                if (SkipRows(_csvArgs.CsvSkipHeaderCommentRows))
                    return _fields;

                _csvReader.Read();
                var row = _csvReader.CurrentRecord;
                // An empty input leaves _fields null, which makes ReadHeader report failure.
                if (row != null)
                {
                    int colCount = row.Length;
                    _fields = new string[colCount];
                    for (int i = 0; i < colCount; i++)
                    {
                        _fields[i] = "Column" + (i + 1);
                    }
                }
            }

            return _fields;
        }

        /// <summary>
        /// Reads up to howManySkip records and returns true only if input ends before all are
        /// skipped; zero or a negative count reads nothing and returns false. For 2 it reads twice,
        /// then breaks.
        /// </summary>
        bool SkipRows(int howManySkip)
        {
            int skipped = 0;
            while (howManySkip > 0)
            {
                if (!_csvReader.Read())
                    return true; //EOF or empty lines

                skipped++;

                if (skipped >= howManySkip) break;
            }
            return false;
        }

        bool HasMoreRows()
        {
            return HasMoreRows(_maxRows, ref _linesRead, _csvArgs, _csvReader);
        }

        public void Dispose()
        {
            // The flag makes repeated Dispose calls do nothing after the first.
            if (_disposed) return;

            _disposed = true;
            _csvReader.Dispose();
        }
    }


    /// <summary>
    /// Lets a text-based JSON consumer read CSV directly: each character request is served from the
    /// JSON text of the current record.
    /// </summary>
    internal class CsvToJsonTextReader : TextReader
    {
        CsvParserLite _csvReader;
        bool _metaMode;
        CsvGenArgs _csvArgs;
        string _text;
        /// <summary>
        /// Index of the next character of _text to hand out.
        /// </summary>
        int _position = 0;
        long _linesRead = 0;
        long _maxRows = -1;

        public CsvToJsonTextReader(TextReader stream, JsonFilterInfo fi, long maxrows)
        {
            _metaMode = fi.MetaDataMode;
            _csvArgs = fi.CsvOptions;
            _maxRows = maxrows;

            _csvReader = new CsvParserLite(stream, fi, maxrows);
        }

        /// <summary>
        /// Copies up to count characters from the current record's JSON only, never across two
        /// records, so a short return does not mean end; 0 does.
        /// </summary>
        public override int Read(char[] buffer, int index, int count)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer", "buffer cannot be null");
            }
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException("index", "Need non negative number");
            }
            if (count < 0)
            {
                throw new ArgumentOutOfRangeException("count", "Need non negative number");
            }
            if (buffer.Length - index < count)
            {
                throw new ArgumentException("Invalid Offset Length");
            }
            if (!FetchLineIfNeeded())
            {
                return 0;
            }

            int read = 0;
            var jsonStr = _text;
            while (_position < jsonStr.Length && count-- > 0)
            {
                buffer[index + read++] = jsonStr[_position++];
            }
            return read;
        }

        public override int Read()
        {
            if (!FetchLineIfNeeded())
            {
                return -1;
            }

            if (_position < _text.Length)
                return _text[_position++];
            else
                return -1;
        }

        /// <summary>
        /// Always takes the per-record path.
        /// </summary>
        bool FetchLineIfNeeded()
        {
            return FetchLineIfNeeded_NoMeta();
        }



        /// <summary>
        /// Returns true while characters remain; otherwise it converts the next record into _text
        /// and resets _position to 0, or returns false when the parser has no more records.
        /// </summary>
        bool FetchLineIfNeeded_NoMeta()
        {
            //Check for previous read completion
            if (_text != null && _position < _text.Length) return true;

            if (!_csvReader.Read()) return false;

            _text = ConvertCsvToJson(_csvReader);
            _linesRead++;
            _position = 0;
            return true;
        }

        bool _streamProcessed = false;
        /// <summary>
        /// Builds a single bracketed text: in meta mode it appends each record's object with comma
        /// separators until the parser runs out, otherwise it stops after one record.
        /// _streamProcessed marks the build as done.
        /// </summary>
        bool FetchLineIfNeeded_Meta()
        {
            if (_streamProcessed) return false;

            //Check for previous read completion
            if (_text != null && _position < _text.Length) return true;

            System.Text.StringBuilder sb = null;

            sb = new System.Text.StringBuilder();

            sb.Append("[");

            int i = 0;
            while (true)
            {
                if (_maxRows > 0 && _linesRead >= _maxRows)
                    return false;

                if (!_csvReader.Read() && _metaMode) break;

                if (i > 0) sb.Append(",");
                sb.AppendLine(ConvertCsvToJson(_csvReader));

                _linesRead++;

                if (!_metaMode) break;

                i++;
            }
            sb.Append("]");

            _text = sb.ToString();

            _position = 0;
            _streamProcessed = true;
            return true;
        }

        /// <summary>
        /// Writes one name:value pair per header. Values that parse as numbers (using the options'
        /// culture) are written bare; literal true and false stay bare, null becomes null, and
        /// everything else is an escaped string.
        /// </summary>
        string ConvertCsvToJson(CsvParserLite parser)
        {
            var headers = parser.FieldHeaders;
            var sb = new System.Text.StringBuilder();
            var _colCount = headers.Length;


            sb.Append("{");

            for (int i = 0; i < headers.Length; i++)
            {
                if (i > 0) sb.Append(",");
                string name = headers[i];

                // Empty header names fall back to the positional name, e.g. the second column
                // becomes Column2.
                if (string.IsNullOrEmpty(name)) name = "Column" + (i + 1); //Column will have name Column1, Column2 etc...

                if (i < _colCount)
                {
                    sb.Append("\"");
                    sb.Append(name);
                    sb.Append("\":");
                    string val = parser.GetField(i);

                    bool isNumber;
                    double parsedDbl = ParseDouble(val, out isNumber);

                    if (isNumber)
                    {
                        if (val.Contains(",") )  //Replace 1,234.00 -> 1234 number
                        {
                            // The number is re-rendered in invariant form, and the .0 suffix keeps
                            // it floating: if 1,234 parses to 1234, it is written as 1234.0.
                            string parsedStr=parsedDbl.ToString(System.Globalization.CultureInfo.InvariantCulture);

                            if (!parsedStr.Contains("."))
                                parsedStr = parsedStr + ".0";

                            sb.Append(parsedStr);
                        }
                        else if (TelriTor.Common.NoSql.NoSqlUtil.IsNumberAsString(parsedDbl, val, "."))
                        {
                            //Need to add this special condition to detect value represented as 000001001 they will other wise treat as number and assumed it lost leading zero
                            sb.Append(JsonHelper.EscapeForJson(val));
                        }
                        else
                        {
                            // Other numbers are copied as the source text, so their original
                            // formatting is kept.
                            sb.Append(val);
                        }

                    }
                    else if (val == "true" || val == "false")
                        sb.Append(val);
                    else if (val == null)
                        sb.Append("null");
                    else
                        sb.Append( JsonHelper.EscapeForJson(val));
                }
                else  //no data for this header so just set null value to specify there is column but no data for it 
                {
                    sb.Append("\"");
                    sb.Append(name);
                    sb.Append("\":");
                    sb.Append("null");
                }
            }

            sb.Append("}");

            return sb.ToString();
        }

        /// <summary>
        /// Delegates to CommonUtil.TryParseDouble with the culture from the CSV options.
        /// </summary>
        double ParseDouble(string s,out bool isDbl)
        {
            return CommonUtil.TryParseDouble(s, _csvArgs.CurrentCulture, out isDbl);
        }

        /// <summary>
        /// Alternative conversion: null fields become null, and any value starting with 0 is
        /// quoted, so 007 and 0.5 stay strings. Other values pass Double.TryParse in the current
        /// culture, or are exactly true or false, to be written bare; everything else is escaped.
        /// </summary>
        string ConvertCsvToJson_new(CsvParserLite parser)
        {
            var headers = parser.FieldHeaders;
            var sb = new System.Text.StringBuilder();
            var _colCount = headers.Length;


            sb.Append("{");

            for (int i = 0; i < headers.Length; i++)
            {
                if (i > 0) sb.Append(",");
                string name = headers[i];

                if (string.IsNullOrEmpty(name)) name = "Column" + (i + 1);


                string val = parser.GetField(i);


                if (val != null && i < _colCount)
                {
                    sb.Append("\"");
                    sb.Append(name);
                    sb.Append("\":");
                    if (!val.StartsWith("0") && !val.StartsWith("0."))
                    {
                        double val2;
                        if (Double.TryParse(val, out val2) || val == "true" || val == "false")
                            sb.Append(val);
                        else
                            sb.Append(JsonHelper.EscapeForJson(val));
                    }
                    else
                        sb.Append(JsonHelper.EscapeForJson(val));
                }
                else
                {
                    sb.Append("\"");
                    sb.Append(name);
                    sb.Append("\":");
                    sb.Append("null");
                }
            }

            sb.Append("}");

            return sb.ToString();
        }

        /// <summary>
        /// Same fetch as Read but leaves _position alone; it may still pull in the next record.
        /// </summary>
        public override int Peek()
        {
            if (!FetchLineIfNeeded())
            {
                return -1;
            }

            if (_position < _text.Length)
                return _text[_position];
            else
                return -1;
        }

        /// <summary>
        /// The base implementation reads character by character through Read, so a line ends only
        /// where a line-break character appears in the generated text, not at record boundaries.
        /// </summary>
        public override string ReadLine()
        {
            return base.ReadLine();
        }

        /// <summary>
        /// Returns the current record's JSON, which is null before the first fetch.
        /// </summary>
        public override string ToString()
        {
            return _text;
        }
    }
}
