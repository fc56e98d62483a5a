/*
 * Ends an SSIS data path as a destination that by default discards every row; when Save Data To
 * File is on, it writes the rows to a delimited text file instead. doUpgrade creates the custom
 * properties, LoadProperties copies them into private fields, and PreExecute opens the
 * StreamWriter. ProcessInput then fills the file buffer by buffer through writeHeader,
 * writeDataRow and WriteValue. The writer, the row counter, the column type flags and the starting
 * file size persist across ProcessInput calls. CleanupRes closes the writer at end of rowset, on
 * error and in PostExecute.
 */
using Microsoft.Win32;
using System;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using TelriTor.PowerPack.Common;
using TelriTor.Common;
using TelriTor.Common.Util;
using IDTSComponentMetaData = Microsoft.SqlServer.Dts.Pipeline.Wrapper.IDTSComponentMetaData100;
using IDTSComponentMetaData2 = Microsoft.SqlServer.Dts.Pipeline.Wrapper.IDTSComponentMetaData100;
using TelriTor.Common.Data;

namespace TelriTor.PowerPack.Adapter.TrashDestination
{
    [DtsPipelineComponent(UITypeName = "TelriTor.PowerPack.Adapter.TrashDestination.TrashDestinationUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502", CurrentVersion = 2, DisplayName = "ZS Trash Destination", Description = "The trash destination is used to create dummy destination which ends data path without any processing.", ComponentType = ComponentType.DestinationAdapter, IconResource = "TelriTor.PowerPack.Resources.Adapter.TrashDestination.ico")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TrashDestination : PipelineComponentBase
    {
        #region Constructor
        public TrashDestination() : base("TrashDestination", ComponentType.DestinationAdapter, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform)
        {
        }
        #endregion

        #region PrivateVars

        /// <summary>
        /// Open only while saving to file: it is created at the end of PreExecute and closed by
        /// CleanupRes.
        /// </summary>
        StreamWriter _file;
        /// <summary>
        /// Rows written in this run. Zero means the first row has not yet arrived, which is when
        /// the header is considered; ResetVars puts it back to zero.
        /// </summary>
        int _rowCounter = 0;
        int _colCount = 0;
        string _filePath;
        bool _hasFileHeader;
        bool _append;
        bool _saveToFile;
        string _columnSeperator;
        string _rowSeperator;
        bool _quoteDataIfNeeded;
        bool _supportUnicode;
        private bool _overwriteIfExists;
        string _dateTimeFormat;
        /// <summary>
        /// One flag per buffer column, indexed by buffer column index and filled from the first
        /// buffer only. True marks text and date types that get wrapped in quotes.
        /// </summary>
        bool[] colIsString;
        /// <summary>
        /// File length before appending, read in PreExecute. A value above zero stops the header
        /// from being written again, so an appended file keeps a single header line.
        /// </summary>
        private long existingFileSize = 0;
        #endregion

        #region Propertes

        /// <summary>
        /// Thin wrappers over the private fields; LoadProperties sets them and the write methods
        /// read them.
        /// </summary>
        string FilePath
        {
            get => _filePath;
            set => _filePath = value;
        }
        bool AddFileHeader
        {
            get => _hasFileHeader;
            set => _hasFileHeader = value;
        }
        bool Append
        {
            get => _append;
            set => _append = value;
        }
        bool SaveDataToFile
        {
            get => _saveToFile;
            set => _saveToFile = value;
        }
        string ColumnSeperator
        {
            get => _columnSeperator;
            set => _columnSeperator = value;
        }
        string RowSeperator
        {
            get => _rowSeperator;
            set => _rowSeperator = value;
        }
        bool QuoteDataIfNeeded
        {
            get => _quoteDataIfNeeded;
            set => _quoteDataIfNeeded = value;
        }
        bool SupportUnicode
        {
            get => _supportUnicode;
            set => _supportUnicode = value;
        }
        bool OverwriteIfExists
        {
            get => _overwriteIfExists;
            set => _overwriteIfExists = value;
        }
        string DateTimeFormat
        {
            get => _dateTimeFormat;
            set => _dateTimeFormat = value;
        }



        #endregion


        #region Methods

        /// <summary>
        /// Calls doUpgrade only when the stored metadata version is below the current one, then
        /// stamps the current version either way. Example: metadata at 1 with current 2 gets the
        /// properties created and is set to 2; metadata already at 2 is only re-stamped.
        /// </summary>
        public override void PerformUpgrade(int pipelineVersion)
        {
            int _toVersion = GetCurrentVersion();

            if (ComponentMetaData.Version < _toVersion)
                doUpgrade();

            ComponentMetaData.Version = _toVersion;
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

        /// <summary>
        /// Gives the base class the display name, description, contact text and the callbacks that
        /// build inputs, outputs and properties. Any failure is rethrown with the full text of the
        /// inner exception in its message.
        /// </summary>
        public override void ProvideComponentProperties()
        {
            try
            {
                base.ProvideComponentPropertiesInternal(Consts.DISPLAY_NAME_BASE,
                    "The trash destination is used to create dummy destination which ends data path without any processing."
                    , "Trash Destination; 1stWorks(c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support", CreateInputs, CreateOutputs, doUpgrade, performPostUpgradeAdj);
            }
            catch (Exception ex)
            {
                throw new Exception("Error in TrashDestination.ProvideComponentProperties()=>" + ex.ToString());
            }
        }

        /// <summary>
        /// Defines every custom property and its default. These defaults match the fallbacks in
        /// LoadProperties, so a missing property reads the same as a freshly created one; keep the
        /// two lists in step when editing.
        /// </summary>
        void doUpgrade()
        {
            base.CreateDefaultProperties();

            base.CreatePropertySafe("Destination File Path", "Enter file path like D:\\dest.txt", "", "", showInExprList: true);
            var save = base.CreatePropertySafe("Save Data To File", "Enable this option to save incoming data to text file", false, "", showInExprList: true);
            base.CreatePropertySafe("Append", "", false, "", showInExprList: true);
            // The default row delimiter is Environment.NewLine, so on Windows each row ends in CR
            // LF.
            base.CreatePropertySafe("Row Delimiter", "Row Delimiter", Environment.NewLine, "", showInExprList: true);
            CreatePropertySafe("Overwrite If File Exists", "When enabled, existing file will be overwritten otherwise throws error", true, "", showInExprList: true);
            var colDelim = CreatePropertySafe("Column Delimiter", "Column Delimiter", ",", "", showInExprList: true);
            base.CreatePropertySafe("Support Unicode", "Support Unicode", true, "", showInExprList: true);
            var addHeader = base.CreatePropertySafe("Add Column Name Header", "Add Column Name Header", true, "", showInExprList: true);
            var qouteIfNeeded = CreatePropertySafe("QuoteIfNeeded", "QuoteIfNeeded", true, "", showInExprList: true);
            CreatePropertySafe("DateTimeFormat", "Enable this option to support Unicode characters", "yyyy-MM-dd HH:mm:ss", "", showInExprList: true);
        }

        void performPostUpgradeAdj()
        {
        }

        public override void OnInputPathAttached(int inputID)
        {
        }

        /// <summary>
        /// The file options are read only when Save Data To File is on. Otherwise the fields keep
        /// their old values, and nothing reads them because PreExecute and ProcessInput return
        /// early.
        /// </summary>
        void LoadProperties()
        {
            LoadCommonProperties();

            SaveDataToFile = GetProperty("Save Data To File", false);

            if (SaveDataToFile)
            {
                Append = GetProperty("Append", false);
                AddFileHeader = GetProperty("Add Column Name Header", true);
                FilePath = this.GetProperty<string>("Destination File Path", "");
                ColumnSeperator = this.GetProperty<string>("Column Delimiter", ",");
                OverwriteIfExists = GetProperty("Overwrite If File Exists", true);
                QuoteDataIfNeeded = GetProperty("QuoteIfNeeded", true);
                RowSeperator = this.GetProperty<string>("Row Delimiter", Environment.NewLine);
                SupportUnicode = GetProperty("Support Unicode", true);
                DateTimeFormat = this.GetProperty<string>("DateTimeFormat", "yyyy-MM-dd HH:mm:ss");

                // Both delimiters are replaced by what ResolveSpecialChars returns, so the file
                // gets that result and not the raw property text.
                RowSeperator = ResolveSpecialChars(RowSeperator);
                ColumnSeperator = ResolveSpecialChars(ColumnSeperator);
            }
        }

        string ResolveSpecialChars(string value)
        {
            value = value.ToLowerInvariant();

            if (value == "" || value == "")
                return "";
            if (value == "")
                return "";
            if (value == "")
                return "";
            if (value == "")
                return "";
            if (value == "")
                return "";

            return value;
        }

        /// <summary>
        /// AlwaysUseAllVirtualInputColumns follows Save Data To File. It is set before
        /// base.ReinitializeMetaData runs, so the base rebuild sees the current choice.
        /// </summary>
        public override void ReinitializeMetaData()
        {
            SaveDataToFile = GetProperty("Save Data To File", false);

            if (SaveDataToFile)
                AlwaysUseAllVirtualInputColumns = true;
            else
                AlwaysUseAllVirtualInputColumns = false;

            LoadProperties();

            base.ReinitializeMetaData();
        }

        /// <summary>
        /// CleanupRes may run here after ProcessInput has already closed the writer at end of
        /// rowset. StreamWriter accepts a repeated Close and Dispose.
        /// </summary>
        public override void PostExecute()
        {
            base.PostExecute();

            CleanupRes();
        }
        public override void PreExecute()
        {
            // License check first, then the base setup. When saving is off nothing else is
            // prepared, and ProcessInput skips every buffer.
            CheckLicenseDts();


            base.PreExecute();

            SaveDataToFile = GetProperty("Save Data To File", false);

            if (SaveDataToFile == false)
                return;


            // Input column info is loaded before writing. writeHeader and writeDataRow take their
            // column list and order from FirstInputColInfos.
            LoadInputCols(null);

            // Zeroes the row counter and closes any writer left open before a new one is opened.
            ResetVars();

            LoadProperties();

            // If the file exists and Append is off, it is deleted when Overwrite If File Exists is
            // on; otherwise the run stops with an exception. With Append on, the file is kept
            // whatever the overwrite setting.
            if (File.Exists(FilePath) && Append == false)
            {

                if (OverwriteIfExists == true)
                {
                    File.Delete(FilePath);
                }
                else
                {
                    throw new Exception(
                        "Unable to access file, destination file is already in use by another process");

                }
            }

            if (Append)
            {
                try
                {
                    // If the file is missing, FileInfo.Length throws. The exception is caught and
                    // the size is left as it was, so the header decision then rests on that value.
                    existingFileSize = new System.IO.FileInfo(FilePath).Length;
                }
                catch { }

                FireInfo("Appending data to existing file : " + FilePath);
            }
            else
            {
                FireInfo("Starting new file : " + FilePath);
            }




            // Append decides between adding to and creating the file. With Unicode off, ASCII
            // encoding writes '?' for each character it cannot represent. With Encoding.UTF8,
            // StreamWriter puts a byte order mark at the start of an empty file.
            _file = SupportUnicode == false
                ? new StreamWriter(FilePath, Append, Encoding.ASCII)
                : new StreamWriter(FilePath, Append, Encoding.UTF8);
        }
        void ResetVars()
        {
            _rowCounter = 0;

            CleanupRes();
        }

        /// <summary>
        /// Handles one buffer at a time. The header goes out before the run's first row, each row
        /// is counted and written, and the writer is closed on the final buffer.
        /// </summary>
        public override void ProcessInput(int inputID, PipelineBuffer buffer)
        {
            if (SaveDataToFile == false)
                return;

            ProcessBufferMetaData(buffer);

            try
            {
                while (buffer.NextRow())
                {
                    // Example: with Add Column Name Header on, appending to a 2000-byte file skips
                    // the header, while a new file gets it once, because _rowCounter is already 1
                    // when the second row arrives.
                    if (_rowCounter == 0 && AddFileHeader)
                    {
                        if (existingFileSize <= 0) //Don't write header if we are appending
                            writeHeader(buffer);
                    }

                    _rowCounter += 1;

                    writeDataRow(buffer);
                }
            }
            catch (System.Runtime.InteropServices.COMException cex)
            {
                CleanupRes();
                throw new Exception(ComponentMetaData.GetErrorDescription(cex.ErrorCode));
            }
            catch (Exception ex)
            {
                CleanupRes();
                throw ex;
            }

            // EndOfRowset marks the last buffer; closing the writer here flushes the remaining
            // text to the file.
            if (buffer.EndOfRowset)
            {
                CleanupRes();
            }

        }

        /// <summary>
        /// The type flags are built once from the first buffer and reused, so later buffers are
        /// read with that buffer's column positions.
        /// </summary>
        void ProcessBufferMetaData(PipelineBuffer buffer)
        {
            _colCount = buffer.ColumnCount;

            if (colIsString == null)
            {
                colIsString = new bool[_colCount];
                for (int colIdx = 0; colIdx < _colCount; colIdx++)
                {
                    var colInfo = buffer.GetColumnInfo(colIdx);
                    switch (colInfo.DataType)
                    {
                        // Text and date types count as quotable. Numeric, boolean, binary and
                        // DT_DBTIMESTAMPOFFSET columns do not.
                        case DataType.DT_STR:
                        case DataType.DT_WSTR:
                        case DataType.DT_TEXT:
                        case DataType.DT_NTEXT:
                        case DataType.DT_DATE:
                        case DataType.DT_DBDATE:
                        case DataType.DT_DBTIMESTAMP:
                        case DataType.DT_DBTIMESTAMP2:
                            colIsString[colIdx] = true;
                            break;
                        default: colIsString[colIdx] = false; break;

                    }

                }

            }

        }

        /// <summary>
        /// Public, and reached from PostExecute, ResetVars and the ProcessInput error and
        /// end-of-rowset paths.
        /// </summary>
        public void CleanupRes()
        {
            if (_file != null)
            {
                _file.Close();

                _file.Dispose();
            }
        }

        /// <summary>
        /// Writes the column names in FirstInputColInfos order, unquoted, with the column delimiter
        /// between names but none after the last. Example: Id and Name with ',' give Id,Name
        /// followed by the row delimiter.
        /// </summary>
        private void writeHeader(PipelineBuffer buffer)
        {
            int idx = 0;
            int colCount = FirstInputColInfos.Count;
            foreach (IColumnInfo ci in FirstInputColInfos)
            {
                _file.Write(ci.Name);

                if (idx < colCount - 1)
                    _file.Write(ColumnSeperator);

                idx++;
            }

            _file.Write(RowSeperator);
        }

        /// <summary>
        /// Writes one row in input column order, with a separator between values but not after the
        /// last. Quotable columns are wrapped in double quotes, and double quotes inside a text
        /// value are doubled.
        /// </summary>
        private void writeDataRow(PipelineBuffer buffer)
        {
            int idx = 0;
            int lastColIdx = FirstInputColInfos.Count - 1;

            foreach (IColumnInfo ci in FirstInputColInfos)
            {
                var colInfo = (ColumnInfoBase)ci;

                var val = SsisHelper.GetValueFromBuffer(colInfo.DataType, ci.BufferColumnIndex, buffer);

                if (QuoteDataIfNeeded)
                {
                    // Quoting follows the column's type flag, not the value. If the value is null,
                    // TextWriter.Write(object) writes nothing, and the cell holds just two quotes.
                    if (colIsString[ci.BufferColumnIndex])
                    {
                        _file.Write('"');
                        if (val is string)
                            val = ((string)val).Replace("\"", "\"\"");
                        WriteValue(_file, val, colInfo);
                        _file.Write('"');
                    }
                    else
                    {
                        WriteValue(_file, val, colInfo);
                    }
                }
                else
                {
                    WriteValue(_file, val, colInfo);
                }


                if (idx < lastColIdx)
                {
                    _file.Write(ColumnSeperator);
                }

                idx += 1;
            }
            _file.Write(RowSeperator);
        }

        /// <summary>
        /// Formats one value so that numbers do not depend on the machine's culture. Date columns
        /// use DateTimeFormat when it is set, byte arrays go through CryptUtil.Base64Encode,
        /// decimal, double and float are written with the invariant culture, and anything else goes
        /// through TextWriter.Write(object).
        /// </summary>
        void WriteValue(StreamWriter tw, object val, ColumnInfoBase inputColumn)
        {
            DataType colDataType = inputColumn.DataType;
            // With a format set, a date value that is neither DateTime nor DateTimeOffset is
            // written as it is, and the numeric branches are skipped. With an empty format, dates
            // fall through to the general branches below.
            if (colDataType == DataType.DT_DBTIMESTAMP || colDataType == DataType.DT_DBDATE || colDataType == DataType.DT_DBTIMESTAMP2 || colDataType == DataType.DT_DBTIMESTAMPOFFSET)
            {
                if (!string.IsNullOrEmpty(DateTimeFormat))
                {
                    if (val is DateTime)
                    {
                        tw.Write(((DateTime)val).ToStringInvariant(DateTimeFormat));
                        return;
                    }
                    if (val is DateTimeOffset)
                    {
                        tw.Write(((DateTimeOffset)val).ToStringInvariant(DateTimeFormat));
                        return;
                    }
                    tw.Write(val);
                    return;
                }
            }

            var arr = val as Array;
            if (arr is byte[])
            {
                tw.Write(CryptUtil.Base64Encode((byte[])val));
            } else if (val is decimal)
            {
                // The invariant culture keeps '.' as the decimal point: 1234.5 is written as
                // 1234.5, not 1234,5 as a comma-decimal culture would give.
                tw.Write(((decimal)val).ToString(CultureInfo.InvariantCulture));
            }
            else if (val is double)
            {
                tw.Write(((double)val).ToString(CultureInfo.InvariantCulture));
            }
            else if (val is float)
            {
                tw.Write(((float)val).ToString(CultureInfo.InvariantCulture));
            }
            else
                tw.Write(val);

        }

        #endregion
    }
}
