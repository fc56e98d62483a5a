/*
 * Ends an SSIS data path and drops every row it receives; when the SaveDataToFile property is on,
 * it writes the rows to a delimited text file. Settings live in custom properties made by
 * CreateDefaultProperties and read back by LoadProperties, which also turns separator names into
 * characters. PreExecute opens the file, deleting or keeping an existing one. ProcessInput writes
 * an optional header and one line per row, and CleanupRes closes the writer at end of rowset, on
 * error and in PostExecute. The writer, row counter and quoteable-column flags are fields shared
 * by these calls, so PreExecute must run first.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using System.Globalization;
using TelriTor.PowerPack.Common;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using TelriTor.Common.Data;
using TelriTor.Common.Util;
using DataType = Microsoft.SqlServer.Dts.Runtime.Wrapper.DataType;
using TelriTor.Common;

namespace TelriTor.PowerPack.Adapter.TrashDestination
{
    [DtsPipelineComponent(
 DisplayName = "ZS Trash Destination",
 Description = "The trash destination is used to create dummy destination which ends data path without any processing.",
 IconResource = "TelriTor.PowerPack.Resources.Adapter.TrashDestination.ico",
 CurrentVersion = 2,    //must be < 2000 , look here https://msdn.microsoft.com/en-us/library/ms136074.aspx
 ComponentType = ComponentType.DestinationAdapter,
 UITypeName = "TelriTor.PowerPack.Adapter.TrashDestination.TrashDestinationUI,TelriTor.PowerPack160.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class TrashDestination : PipelineComponentBase
    {
        #region Data Members

        /// <summary>
        /// Opened in PreExecute only when saving to file; while it is null, CleanupRes returns
        /// without doing anything.
        /// </summary>
        StreamWriter _stw;
        /// <summary>
        /// Rows written in the current run. It is reset in PreExecute and kept across ProcessInput
        /// calls, so the header is written before the first row of the run, not once per buffer.
        /// </summary>
        int _counter = 0;
        int _prevColCount = 0;

        string _filePath = "";
        bool _addFileHeader = false;
        bool _append = false;
        bool _saveDataToFile = false;
        string _columnSeperator = "";
        string _rowSeperator = "";
        bool _quoteDataIfNeeded = false;
        bool _supportUnicode = false;
        bool _overwriteIfExists = false;
        string _dateTimeFormat = "";

        /// <summary>
        /// Length of the target file before appending, read in PreExecute; a positive value
        /// suppresses the header so an appended file does not get a second header row.
        /// </summary>
        long _initialFileSize = 0;

        /// <summary>
        /// Indexed by buffer column index; built from the first buffer's column types and not
        /// rebuilt afterwards.
        /// </summary>
        bool[] _quoteableCols; //Strings etc. need to be quoted
        #endregion

        #region Properties

        string FilePath
        {
            get { return _filePath; }
            set { _filePath = value; }
        }

        bool AddFileHeader
        {
            get { return _addFileHeader; }
            set { _addFileHeader = value; }
        }

        bool Append
        {
            get { return _append; }
            set { _append = value; }
        }

        bool SaveDataToFile
        {
            get { return _saveDataToFile; }
            set { _saveDataToFile = value; }
        }

        string ColumnSeperator
        {
            get { return _columnSeperator; }
            set { _columnSeperator = value; }
        }


        string RowSeperator
        {
            get { return _rowSeperator; }
            set { _rowSeperator = value; }
        }

        bool QuoteDataIfNeeded
        {
            get { return _quoteDataIfNeeded; }
            set { _quoteDataIfNeeded = value; }
        }

        bool SupportUnicode
        {
            get { return _supportUnicode; }
            set { _supportUnicode = value; }
        }


        bool OverwriteIfExists
        {
            get { return _overwriteIfExists; }
            set { _overwriteIfExists = value; }
        }

        string DateTimeFormat
        {
            get { return _dateTimeFormat; }
            set { _dateTimeFormat = value; }
        }

        #endregion
        public TrashDestination()
      : base(Consts.DISPLAY_NAME_TOOLBOX, Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, true)
        {

        }

        #region Pipeline Overrides

        /// <summary>
        /// Compares the version stored in the package with GetCurrentVersion. For example, a
        /// package saved at 1 with a current value of 2 gets CreateDefaultProperties and is stamped
        /// 2, while an equal or higher stored version only has its number overwritten with the
        /// current one.
        /// </summary>
        public override void PerformUpgrade(int pipelineVersion)
        {
            int newVersion = GetCurrentVersion();

            if (ComponentMetaData.Version < newVersion)
            {
                CreateDefaultProperties();
            }

            ComponentMetaData.Version = newVersion;

        }

        public override void ReleaseConnections()
        {
            base.ReleaseConnections();
        }

        public override void Cleanup()
        {
            base.Cleanup();
        }

        public override DTSValidationStatus Validate()
        {
            return ValidateCommonThings(false);
        }

        #endregion

        #region PipelineComponentBase Members

        /// <summary>
        /// Hands the input, output and property builders to ProvideComponentPropertiesBase as
        /// callbacks. Any failure is rethrown as a plain Exception whose message starts with the
        /// class name and carries the original exception's full text, stack trace included.
        /// </summary>
        public override void ProvideComponentProperties()
        {
            try
            {
                base.ProvideComponentPropertiesBase(
                     Consts.UI_TYPE_NAME,
                     Consts.CONTACT_INFO,
                     Consts.HELP_URL,
                     new Action(CreateInputs),
                     new Action(CreateOutputs),
                     new Action(CreateDefaultProperties),
                     new Action(CreateDefinePropertiesThatMustNotBeCleared)
                     );

            }
            catch (Exception ex)
            {
                throw new Exception(Consts.CLASSNAME + " Error: " + ex.ToString());
            }
        }

        /// <summary>
        /// Creates each setting with its default: empty file path, saving off, append off, CRLF
        /// rows, overwrite on, comma columns, Unicode on, header on, quoting on and the default
        /// date-time format. LoadProperties falls back to the same values, so the two lists must
        /// agree for a missing property to act like a new one.
        /// </summary>
        private void CreateDefaultProperties()
        {
            base.CreateDefaultProperties();

            var connMan = CreatePropertySafe(Consts.CON_ID_FILE, "", "", "", isCustomProperty: true);

            CreatePropertySafe(Consts.SAVE_DATA_TO_FILE, Consts.SAVE_DATA_TO_FILE_DESC, false, "", isCustomProperty: true);
            var append = CreatePropertySafe(Consts.APPEND_IF_EXISTS, Consts.APPEND_IF_EXISTS_DESC, false, "", isCustomProperty: true);

            var rowSepProp = CreatePropertySafe(Consts.ROW_SEPERATOR, Consts.ROW_SEPERATOR, "CRLF", "", isCustomProperty: true);

            CreatePropertySafe(Consts.OVERWRITE_IF_EXISTS, Consts.OVERWRITE_IF_EXISTS_DESC, true, "", isCustomProperty: true);
            var colSepProp = CreatePropertySafe(Consts.COLUMN_SEPERATOR, Consts.COLUMN_SEPERATOR, ",", "", isCustomProperty: true);

            CreatePropertySafe(Consts.SUPPORT_UNICODE, Consts.SUPPORT_UNICODE, true, "", isCustomProperty: true);
            var addHeader = CreatePropertySafe(Consts.ADD_FILE_HEADER, Consts.ADD_FILE_HEADER, true, "", isCustomProperty: true);
            var autoQuote = CreatePropertySafe(Consts.QUOTE_DATA, Consts.QUOTE_DATA, true, "", isCustomProperty: true);

            CreatePropertySafe(Consts.DATE_TIME_FORMAT, Consts.DEF_DATE_TIME_FORMAT1, Consts.DEF_DATE_TIME_FORMAT2, "", true);
        }

        private void CreateDefinePropertiesThatMustNotBeCleared()
        {

        }

        public override void OnInputPathAttached(int inputID)
        {
        }
        #endregion

        #region Design time Events
        /// <summary>
        /// Reads the common properties, then the file settings only when SaveDataToFile is true;
        /// otherwise the file fields keep whatever values they already hold.
        /// </summary>
        void LoadProperties()
        {
            LoadCommonProperties();

            SaveDataToFile = GetProperty<bool>(Consts.SAVE_DATA_TO_FILE, false);

            if (SaveDataToFile)
            {
                Append = GetProperty<bool>(Consts.APPEND_IF_EXISTS, false);
                AddFileHeader = GetProperty<bool>(Consts.ADD_FILE_HEADER, true);

                FilePath = GetProperty<string>(Consts.CON_ID_FILE, "");
                ColumnSeperator = GetProperty<string>(Consts.COLUMN_SEPERATOR, ",");
                OverwriteIfExists = GetProperty<bool>(Consts.OVERWRITE_IF_EXISTS, true);
                QuoteDataIfNeeded = GetProperty<bool>(Consts.QUOTE_DATA, true);
                RowSeperator = GetProperty<string>(Consts.ROW_SEPERATOR, "CRLF");
                SupportUnicode = GetProperty<bool>(Consts.SUPPORT_UNICODE, true);
                DateTimeFormat = GetProperty<string>(Consts.DATE_TIME_FORMAT, Consts.DEF_DATE_TIME_FORMAT2);


                // Named separators become their control characters: "CRLF" gives a carriage
                // return and line feed in the file. Names are matched
                // case-insensitively, and any other value is returned lowercased.
                RowSeperator = ConvertNamedSeprators(RowSeperator);
                ColumnSeperator = ConvertNamedSeprators(ColumnSeperator);
            }
        }

        private string ConvertNamedSeprators(string str)
        {
            // For example, "TAB" becomes "tab" and comes back as a tab character, while ";;"
            // matches no case and is returned unchanged.
            str = str.ToLowerInvariant();
            switch (str)
            {
                case "crlf":
                    return "\r\n";
                case "cr":
                    return "\r";
                case "lf":
                    return "\n";
                case "tab":
                    return "\t";
                case "pipe":
                    return @"|";
                case "semicolon":
                    return @";";
            }

            return str;
        }
        #endregion

        #region Runtime Events

        /// <summary>
        /// Ties AlwaysUseAllVirtualInputColumns to SaveDataToFile and loads the settings before
        /// base.ReinitializeMetaData runs, so the flag is already set when the base call executes.
        /// </summary>
        public override void ReinitializeMetaData()
        {
            SaveDataToFile = GetProperty<bool>(Consts.SAVE_DATA_TO_FILE, false);
            if (SaveDataToFile)
            {
                AlwaysUseAllVirtualInputColumns = true;
            }
            else
            {
                AlwaysUseAllVirtualInputColumns = false;
            }
            LoadProperties();

            base.ReinitializeMetaData();
        }



        /// <summary>
        /// Base cleanup runs first, then CleanupRes closes the writer, which flushes any buffered
        /// text; this also covers a run in which ProcessInput never reached the end of the rowset.
        /// </summary>
        public override void PostExecute()
        {
            base.PostExecute();
            CleanupRes();
        }

        /// <summary>
        /// Checks the license and runs base setup first. When SaveDataToFile is false, it returns
        /// with no file opened, and ProcessInput then ignores every buffer.
        /// </summary>
        public override void PreExecute()
        {
            base.CheckLicenseDts();
            base.PreExecute();

            SaveDataToFile = GetProperty<bool>(Consts.SAVE_DATA_TO_FILE, false);

            if (!SaveDataToFile) return;

            LoadInputCols();
            InitializePrimayCounters();

            //If All Columns are added to one vinput then multiple file formats are not possible !! 
            //e.g. in the same package user may want to generate PIPE , COMMA , ASCII files.

            LoadProperties();

            // An existing file is kept when appending. Otherwise it is deleted if
            // OverwriteIfExists is true; if not, the run stops with an exception before the file
            // is touched.
            if (File.Exists(FilePath))
            {
                if (!Append)
                {
                    if (OverwriteIfExists)
                        File.Delete(FilePath);
                    else
                        throw new Exception("File already exists !. Change 'Overwrite' property to 'true' to overwrite existing file or change file path in destination editor UI.");
                }
            }

            // A failure reading the length, such as a file that does not exist yet, is swallowed
            // and leaves _initialFileSize at its current value (0 on a fresh instance), so a new
            // file still gets a header.
            if (Append)
            {
                try
                {
                    this._initialFileSize = new FileInfo(FilePath).Length;
                }
                catch (Exception) { }

                FireInfo("File ready for append . FilePath= " + FilePath);
            }
            else
            {
                FireInfo("File ready for write . FilePath= " + FilePath);
            }

            // ASCII turns characters outside its range into question marks, while Encoding.UTF8
            // writes a byte order mark when the stream starts empty. Append decides whether
            // writing continues at the end of an existing file or starts it anew.
            _stw = !SupportUnicode ?
             new StreamWriter(FilePath, Append, Encoding.ASCII)
             : new StreamWriter(FilePath, Append, Encoding.UTF8);
        }

        /// <summary>
        /// Resets the row count so the header check fires again on the first row of this run, and
        /// closes any writer still open from an earlier run.
        /// </summary>
        void InitializePrimayCounters()
        {
            _counter = 0;
            CleanupRes();
        }

        /// <summary>
        /// Each row becomes one line. The header goes out once, before the first row of the run,
        /// and only if AddFileHeader is on and the file had no earlier content. For example, two
        /// buffers of 50 rows sent to a new file produce the header plus 100 lines and leave
        /// _counter at 100.
        /// </summary>
        public override void ProcessInput(int inputID, PipelineBuffer buffer)
        {
            if (!SaveDataToFile) return;

            DetermineQuoteableColumns(buffer);

            try
            {
                while (buffer.NextRow())
                {
                    if (_counter == 0)
                    {
                        if (AddFileHeader && _initialFileSize <= 0)
                            WriteFileHeader(buffer);
                    }

                    _counter += 1;

                    WriteCsvRow(buffer);
                }

            }
            catch (COMException ex)
            {
                CleanupRes();

                throw new Exception(ComponentMetaData.GetErrorDescription(ex.ErrorCode));

            }
            catch (Exception ex)
            {
                CleanupRes();
                throw ex;
            }

            // If last buffer, close row set
            if (buffer.EndOfRowset)
            {
                CleanupRes();
            }
        }

        /// <summary>
        /// Marks date and text columns for quoting; every other type, including
        /// DT_DBTIMESTAMPOFFSET, stays unquoted. The flags are built only on the first call, while
        /// _prevColCount is refreshed on every call.
        /// </summary>
        private void DetermineQuoteableColumns(PipelineBuffer buffer)
        {
            _prevColCount = buffer.ColumnCount;

            if (_quoteableCols == null)
            {
                _quoteableCols = new bool[_prevColCount];

                for (int i = 0; i < _prevColCount; i++)
                {
                    var info = buffer.GetColumnInfo(i);
                    DataType dt = info.DataType;
                    switch (dt)
                    {
                        case DataType.DT_DATE:
                        case DataType.DT_DBDATE:
                        case DataType.DT_DBTIMESTAMP:
                        case DataType.DT_DBTIMESTAMP2:
                        case DataType.DT_STR:
                        case DataType.DT_WSTR:
                        case DataType.DT_NTEXT:
                        case DataType.DT_TEXT:
                            {
                                _quoteableCols[i] = true;
                                break;
                            }
                        default:
                            _quoteableCols[i] = false;
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Closing the writer flushes its buffered text to the file.
        /// </summary>
        public void CleanupRes()
        {
            if (_stw == null) return;
            _stw.Close();
            _stw.Dispose();
        }


        /// <summary>
        /// Writes the input column names in FirstInputColInfos order, separated by ColumnSeperator
        /// with none after the last, then RowSeperator. For example, Id and Name with a comma and
        /// CRLF give Id,Name followed by a line break. Names are never quoted.
        /// </summary>
        void WriteFileHeader(PipelineBuffer buff)
        {
            int cnt = 0;
            int len = base.FirstInputColInfos.Count;

            foreach (IColumnInfo ci in base.FirstInputColInfos)
            {
                _stw.Write(ci.Name);
                if (cnt < len - 1)
                {
                    _stw.Write(ColumnSeperator);
                }

                cnt++;
            }

            _stw.Write(RowSeperator);
        }

        /// <summary>
        /// Writes one row in the same column order as the header. Each value is read from the
        /// buffer by column type and wrapped in double quotes when quoting is on and the column is
        /// marked quoteable. For example, Id 7 and Name He said "hi" give 7,"He said ""hi"""
        /// followed by RowSeperator.
        /// </summary>
        void WriteCsvRow(PipelineBuffer buff)
        {
            int cnt = 0;
            // The separator test uses the input column count, matching the columns the loop walks.
            int lastCol = base.FirstInputColInfos.Count - 1;

            foreach (IColumnInfo ci in base.FirstInputColInfos)
            {
                ColumnInfoBase ci2 = (ColumnInfoBase)ci;

                object fieldValue = SsisHelper.LoadValueFromBuffer(ci2.DataType, ci.BufferColumnIndex, buff);

                if (QuoteDataIfNeeded)
                {
                    if (_quoteableCols[ci.BufferColumnIndex])
                    {
                        // Quoting wraps the value; quote characters inside a text value are
                        // doubled.
                        if (fieldValue is string sval)
                            fieldValue = sval.Replace("\"", "\"\"");
                        _stw.Write('"');
                        SsisHelperWrite(_stw, fieldValue, ci2);
                        _stw.Write('"');
                    }
                    else
                    {
                        SsisHelperWrite(_stw, fieldValue, ci2);
                    }
                }
                else
                {
                    SsisHelperWrite(_stw, fieldValue, ci2);
                }
                if (cnt < lastCol)
                {
                    _stw.Write(ColumnSeperator);
                }


                cnt += 1;
            }

            _stw.Write(RowSeperator);

        }

        /// <summary>
        /// Chooses the text for one value. Date-typed columns use DateTimeFormat when it is set,
        /// and byte arrays go through CryptUtil.Base64Encode. Decimal, double and float use the
        /// invariant culture, so 1234.5 stays 1234.5 even where the machine culture writes 1234,5.
        /// Anything else uses the writer's default formatting, which writes nothing for null.
        /// </summary>
        private void SsisHelperWrite(StreamWriter w, object value, ColumnInfoBase colInfo)
        {
            if (colInfo.DataType == DataType.DT_DBTIMESTAMP || colInfo.DataType == DataType.DT_DBDATE || colInfo.DataType == DataType.DT_DBTIMESTAMP2 || colInfo.DataType == DataType.DT_DBTIMESTAMPOFFSET)
            {
                // With an empty format, date columns skip this block and reach the general
                // branches below, so they get the writer's culture-dependent default text.
                if (!string.IsNullOrEmpty(DateTimeFormat))
                {
                    if (value is DateTime t)
                    {
                        w.Write(t.ToStringInvariant(DateTimeFormat));
                        return;
                    }
                    else if (value is DateTimeOffset)
                    {
                        w.Write(((DateTimeOffset)value).ToStringInvariant(DateTimeFormat));
                        return;
                    }

                    // A date column value that is neither DateTime nor DateTimeOffset, such as
                    // null, is written without formatting.
                    w.Write(value);
                    return;
                }
            }

            if (value is byte[] bvalue)
            {
                w.Write(CryptUtil.Base64Encode(bvalue));
            }
            else if (value is decimal)
            {
                w.Write(((decimal)value).ToString(CultureInfo.InvariantCulture));
            }
            else if (value is double)
            {
                w.Write(((double)value).ToString(CultureInfo.InvariantCulture));
            }
            else if (value is float)
            {
                w.Write(((float)value).ToString(CultureInfo.InvariantCulture));
            }
            else
                w.Write(value);
        }
        #endregion


    }
}
