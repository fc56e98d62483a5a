/*
 * Ends a data path in the SSIS pipeline. By default every row is discarded; when the
 * SaveDataToFile property is set, each row is written to a local delimited text file.
 * PerformUpgradeImpl creates the design-time properties, and LoadOtherProperties reads them back
 * into private fields. At run time PreExecute loads those settings, deals with an existing file
 * (append, delete or fail) and opens one StreamWriter. ProcessInput then writes an optional header
 * and every row through WriteOutputRowPP and WriteValue, and CleanupRes closes the writer at end
 * of rowset, on error and in PostExecute.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.Common.Util;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Common.Framework;
using TelriTor.PowerPack.Common.UI;

// ReSharper disable once CheckNamespace
namespace TelriTor.PowerPack.Adapter.TrashDestination
{
    [DtsPipelineComponent(DisplayName = "ZS Trash Destination", Description = "The trash destination is used to create dummy destination which ends data path without any processing.", ComponentType = ComponentType.DestinationAdapter, IconResource = "TelriTor.PowerPack.Resources.Adapter.TrashDestination.ico", UITypeName = "TelriTor.PowerPack.Adapter.TrashDestination.TrashDestinationUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502", CurrentVersion = 2)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TrashDestination : PipelineComponentBase
    {
        /// <summary>
        /// The only writer for the output file. It is opened at the end of PreExecute, used by the
        /// header and row writers, and closed by CleanupRes.
        /// </summary>
        StreamWriter sw;
        /// <summary>
        /// Counts rows written since InitializeReader reset it. It stays 0 until the first row,
        /// which is why the header appears only once across all buffers.
        /// </summary>
        private int nRowNum;
        /// <summary>
        /// Column count of the latest buffer, refreshed on each ProcessInput call.
        /// </summary>
        private int nColCount;

        public TrashDestination()
                : base("TelriTor.PowerPack.Adapter.TrashDestination.TrashDestination", ComponentType.DestinationAdapter
                     , Consts.SupportErrorOut
                     , Consts.SupportConnection
                     , Consts.SupportExternalMetadata
                     , Consts.IsAsyncTransform
        , true
                )
        {

        }



        /// <summary>
        /// Each of these private properties just wraps one of the fields declared below.
        /// LoadOtherProperties fills them, and the run-time writers read them.
        /// </summary>
        string FilePath
        {
            get
            {
                return filePath;
            }

            set
            {
                filePath = value;
            }
        }

        bool AddFileHeader
        {
            get
            {
                return addColHeader;
            }

            set
            {
                addColHeader = value;
            }
        }

        bool Append
        {
            get
            {
                return append;
            }

            set
            {
                append = value;
            }
        }

        private bool SaveDataToFile
        {
            get
            {
                return saveDataToFile;
            }

            set
            {
                saveDataToFile = value;
            }
        }

        string ColumnSeperator
        {
            get
            {
                return csvColSeperator;
            }

            set
            {
                csvColSeperator = value;
            }
        }

        string RowSeperator
        {
            get
            {
                return csvRowSeperator;
            }

            set
            {
                csvRowSeperator = value;
            }
        }

        bool QuoteDataIfNeeded
        {
            get
            {
                return quoteDataIfNeeded;
            }

            set
            {
                quoteDataIfNeeded = value;
            }
        }

        private bool SupportUnicode
        {
            get
            {
                return supportUnicode;
            }

            set
            {
                supportUnicode = value;
            }
        }

        private bool OverwriteIfExists
        {
            get
            {
                return overwriteIfExists;
            }

            set
            {
                overwriteIfExists = value;
            }
        }

        private string DateTimeFormat
        {
            get
            {
                return dateTimeFormat;
            }

            set
            {
                dateTimeFormat = value;
            }
        }

        string filePath;
        bool addColHeader;
        bool append;
        bool saveDataToFile;
        string csvColSeperator;
        string csvRowSeperator;
        bool quoteDataIfNeeded;
        bool supportUnicode;
        bool overwriteIfExists;
        string dateTimeFormat;
        /// <summary>
        /// Size in bytes of the existing file when appending; any value above 0 stops a second
        /// header from being written. It stays 0 when the file is new or its size cannot be read.
        /// </summary>
        private long initialFileLength=0;
        /// <summary>
        /// Indexed by buffer column index. True means the column's values are wrapped in double
        /// quotes when QuoteDataIfNeeded is on.
        /// </summary>
        private bool[] useByteString;
        /// <summary>
        /// The upgrade runs only when the stored version is older, but the version is then stamped
        /// to the current one in every case. For example, stored 1 with GetCurrentVersion returning
        /// 2 recreates the properties and saves 2.
        /// </summary>
        public override void PerformUpgrade(int pipelineVersion)
        {
            int myVersion = GetCurrentVersion();
            if (ComponentMetaData.Version < myVersion)
            {
                PerformUpgradeImpl();
            }

            ComponentMetaData.Version = myVersion;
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
            return this.ValidateCommonThings(false);
        }

        /// <summary>
        /// PerformUpgradeImpl is passed in as the property-creation callback alongside the input
        /// and output creators. Any failure is rethrown with the full text of the original
        /// exception, including its stack trace, appended to the message.
        /// </summary>
        public override void ProvideComponentProperties()
        {
            try
            {
                ProvideComponentPropertiesImpl(AssemblyInfo.PlainAssemblyName, AssemblyInfo.Copyright, CompTags.Destination, CreateInputs, CreateOutputs, PerformUpgradeImpl, OnProvideComponentPropertiesExtended);
            }
            catch (Exception ex)
            {
                throw new Exception("Error occured on ProvideComponentProperties for AzureSQLBulkCopyDestination." + ex.ToString());
            }
        }

        /// <summary>
        /// Declares each design-time property with its default: nothing is saved to file, append is
        /// off, and overwrite, Unicode, header and quoting are on. The separators and the date
        /// format come from shared constants.
        /// </summary>
        void PerformUpgradeImpl()
        {
            CreateDefaultProperties();

            IDTSCustomProperty100 propFile = CreatePropertySafe(DesignTimeProperties.FilePath, "File Path", "");
            IDTSCustomProperty100 propSavedataToFile = CreatePropertySafe(DesignTimeProperties.SaveDataToFile, "Save Data To File?", false);
            IDTSCustomProperty100 propAppentToFile = CreatePropertySafe(DesignTimeProperties.Append,"Append Data To File?", false);
            IDTSCustomProperty100 propRowSep = CreatePropertySafe(DesignTimeProperties.RowSeperator, DesignTimeProperties.RowSeperator, ConstSeperatorCharacters.RowSeperatorString);
            IDTSCustomProperty100 propOverwriteExisting = CreatePropertySafe(DesignTimeProperties.OverwriteIfExists, "Overwrite if Exists?", true);
            IDTSCustomProperty100 propColSep = CreatePropertySafe(DesignTimeProperties.ColumnSeperator, DesignTimeProperties.ColumnSeperator, ConstSeperatorCharacters.ColumnSeperatorString);
            IDTSCustomProperty100 propSupUnicode = CreatePropertySafe(DesignTimeProperties.SupportUnicode, DesignTimeProperties.SupportUnicode, true);
            IDTSCustomProperty100 propWriteHeader = CreatePropertySafe(DesignTimeProperties.AddHeader, DesignTimeProperties.AddHeader, true);
            IDTSCustomProperty100 propQuoteIfNeeded = CreatePropertySafe(DesignTimeProperties.QuoteDataIfNeeded, DesignTimeProperties.QuoteDataIfNeeded, true);
            IDTSCustomProperty100 propDateTimeFormat = CreatePropertySafe(DesignTimeProperties.DatetimeFormat, "DateTime Format", ConstFormatStrings.DatetimeFormat, "", true);
        }

        void OnProvideComponentPropertiesExtended()
        {
        }

        #region Design Time

        public override void OnInputPathAttached(int inputID)
        {
        }

        /// <summary>
        /// The file settings are read only when SaveDataToFile is true; otherwise the fields keep
        /// their previous values. The defaults given here mirror those in PerformUpgradeImpl.
        /// </summary>
        void LoadOtherProperties()
        {
            LoadCommonProperties();

            SaveDataToFile = GetProperty(DesignTimeProperties.SaveDataToFile, false);
            if (SaveDataToFile == true)
            {
                Append = GetProperty(DesignTimeProperties.Append, false);
                AddFileHeader = GetProperty(DesignTimeProperties.AddHeader, true);
                FilePath = GetProperty(DesignTimeProperties.FilePath, "");
                ColumnSeperator = GetProperty(DesignTimeProperties.ColumnSeperator, ConstSeperatorCharacters.ColumnSeperatorString);
                OverwriteIfExists = GetProperty(DesignTimeProperties.OverwriteIfExists, true);
                QuoteDataIfNeeded = GetProperty(DesignTimeProperties.QuoteDataIfNeeded, true);
                RowSeperator = GetProperty(DesignTimeProperties.RowSeperator, ConstSeperatorCharacters.RowSeperatorString);
                SupportUnicode = GetProperty(DesignTimeProperties.SupportUnicode, true);
                DateTimeFormat = GetProperty(DesignTimeProperties.DatetimeFormat, ConstFormatStrings.DatetimeFormat);
                // Separators are stored in property form, so they are converted to the actual
                // characters after both have been read. The writers use the converted values.
                RowSeperator = SsisHelper.XmlConvertPropSepToActual(RowSeperator);
                ColumnSeperator = SsisHelper.XmlConvertPropSepToActual(ColumnSeperator);
            }
        }


        /// <summary>
        /// SaveDataToFile is read and AlwaysUseAllVirtualInputColumns is set before
        /// base.ReinitializeMetaData runs, so the base rebuilds metadata with the current choice.
        /// The flag is true when saving and false otherwise.
        /// </summary>
        public override void ReinitializeMetaData()
        {
            SaveDataToFile = GetProperty(DesignTimeProperties.SaveDataToFile, false);
            if (SaveDataToFile)
            {
                AlwaysUseAllVirtualInputColumns = true;
            }
            else
            {
                AlwaysUseAllVirtualInputColumns = false;
            }
            LoadOtherProperties();
            base.ReinitializeMetaData();


        }

        #endregion

        #region All Run Time

        /// <summary>
        /// Base post-execution runs first. The writer is then closed, which also covers a run where
        /// ProcessInput never reached the end of the rowset.
        /// </summary>
        public override void PostExecute()
        {
            base.PostExecute();
            CleanupRes();
        }

        public override void PreExecute()
        {
            // When SaveDataToFile is off, the method stops right after the base PreExecute, so no
            // file is touched and ProcessInput discards the rows.
            CheckLicenseDts(true);
            base.PreExecute();
            
            SaveDataToFile = GetProperty(DesignTimeProperties.SaveDataToFile, false);
            if (SaveDataToFile == false)
                return;

            LoadInputCols();

           
            // Resets the row counter and closes any writer left from an earlier execution.
            // LoadOtherProperties must come before the file check because it supplies FilePath,
            // Append and OverwriteIfExists.
            InitializeReader();
            LoadOtherProperties();
            // An existing file is kept only when appending. Without append it is deleted if
            // OverwriteIfExists is set; otherwise execution stops with an exception. A missing
            // file needs no action.
            if (File.Exists(FilePath))
            {
                if (Append == false)
                {
                    if (OverwriteIfExists == true)
                    {
                        File.Delete(FilePath);
                    }
                    else
                    {
                        throw new Exception("The file already exists, please specify Append or Overwrite in component property.");
                    }
                }
            }

          
            if (append == true)
            {
                try
                {
                    // FileInfo.Length throws when the file does not exist, and the empty catch
                    // leaves initialFileLength at 0, so appending to a new file still gets a
                    // header. Appending to a 120-byte file sets the value to 120 and suppresses
                    // the header.
                    initialFileLength = new FileInfo(FilePath).Length;
                }
                catch (Exception)
                { }
                FireInfo("Preparing for Writing CSV File up-to " + FilePath + "");
            }
            else
            {
                FireInfo("Preparing for Writing File (New) at " + FilePath + "");
            }


            // ASCII writes any non-ASCII character as '?', while UTF8 keeps it. Encoding.UTF8
            // carries a byte-order mark, which StreamWriter writes only at stream position 0, so
            // appended data gets none. The append flag makes StreamWriter add to the end instead
            // of truncating.
            sw = supportUnicode == false ? new StreamWriter(FilePath, append, Encoding.ASCII) : new StreamWriter(FilePath, append, Encoding.UTF8);
        }

      

        #region Pipeline Event Procedures

        /// <summary>
        /// Called from PreExecute before the new writer is opened, so the close here affects only a
        /// writer from a previous execution.
        /// </summary>
        void InitializeReader()
        {
            nRowNum = 0;
            CleanupRes();
        }

        public override void ProcessInput(int inputID, PipelineBuffer buffer)
        {
            // Returns without reading the buffer when saving is off, which is how rows are
            // discarded.
            if (SaveDataToFile == false)
                return;

            // Must run before the loop because WriteOutputRowPP indexes useByteString by buffer
            // column index.
            CacheRankInfoByBufferColIndx(buffer);

            try
            {
                while (buffer.NextRow())
                {
                    // The header needs three conditions: this is the first row of the run,
                    // AddFileHeader is on, and the file had no content before. For example, three
                    // columns A, B and C with a comma separator produce the line A,B,C before the
                    // first data row.
                    if (nRowNum == 0 && AddFileHeader == true && initialFileLength<=0)
                    {
                        WriteRowHeaderPP(buffer);
                    }
                    nRowNum++;

                    WriteOutputRowPP(buffer);
                }
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                // The writer is closed before rethrowing, so rows already written are flushed to
                // the file. COM errors are turned into the component's error description for their
                // error code.
                CleanupRes();
                throw new Exception(ComponentMetaData.GetErrorDescription(ex.ErrorCode));
            }
            catch (Exception ex)
            {
                CleanupRes();
                throw ex;
            }
            // The last buffer of the rowset closes and flushes the file immediately instead of
            // waiting for PostExecute.
            if (buffer.EndOfRowset == true)
            {
                CleanupRes();
            }
        }


        /// <summary>
        /// The flags are built from the first buffer only, while useByteString is still null; later
        /// buffers only refresh nColCount. Date and timestamp types (DT_DATE, DT_DBDATE,
        /// DT_DBTIMESTAMP, DT_DBTIMESTAMP2) and string or text types are flagged for quoting. Every
        /// other type, including DT_DBTIMESTAMPOFFSET, is written unquoted.
        /// </summary>
        private void CacheRankInfoByBufferColIndx(PipelineBuffer buffer)
        {
            nColCount = buffer.ColumnCount;
            if (useByteString == null)
            {
                useByteString = new bool[nColCount];
                for (int bufferColumnIndex = 0; bufferColumnIndex < nColCount; bufferColumnIndex++)
                {
                    BufferColumn col = buffer.GetColumnInfo(bufferColumnIndex);
                    DataType dataType = col.DataType;
                    if (dataType == DataType.DT_DATE || dataType == DataType.DT_DBDATE || dataType == DataType.DT_DBTIMESTAMP
                        || dataType == DataType.DT_DBTIMESTAMP2)
                    {
                        useByteString[bufferColumnIndex] = true;
                        continue;
                    }
                    if (dataType == DataType.DT_WSTR || dataType == DataType.DT_STR || dataType == DataType.DT_TEXT || dataType == DataType.DT_NTEXT)
                    {
                        useByteString[bufferColumnIndex] = true;
                        continue;
                    }
                    useByteString[bufferColumnIndex] = false;
                }
            }
        }


        /// <summary>
        /// Returns at once when no writer was opened. Otherwise, closing flushes buffered text to
        /// the file before disposal.
        /// </summary>
        public void CleanupRes()
        {
            if (sw == null) return;
            sw.Close();
            sw.Dispose();
        }


        /// <summary>
        /// Writes the names from FirstInputColInfos in order, with ColumnSeperator between names
        /// but not after the last one, then RowSeperator.
        /// </summary>
        void WriteRowHeaderPP(PipelineBuffer e)
        {
            int c = 0;
            int collen = this.FirstInputColInfos.Count;
            foreach (IColumnInfo ci in this.FirstInputColInfos)
            {
                sw.Write(ci.Name);
                if (c < collen - 1)
                    sw.Write(ColumnSeperator);
                c++;
            }
            sw.Write(RowSeperator);
        }

       

        /// <summary>
        /// Values go out in input-column order; the separator is skipped only once the position
        /// reaches the last input column.
        /// </summary>
        void WriteOutputRowPP(PipelineBuffer e)
        {
            // With four input columns, to is 3, so separators follow positions 0, 1 and 2 but not
            // 3.
            int from = 0;
            int to = this.FirstInputColInfos.Count - 1;
            int c = from;
            foreach (IColumnInfo ci in this.FirstInputColInfos)
            {
                ColumnInfoBase isci = (ColumnInfoBase)ci;
                object data = SsisHelper.ExtractBufferColumnData(isci.DataType, ci.BufferColumnIndex, e);
                if (QuoteDataIfNeeded)
                {
                    // Embedded quotes are doubled before wrapping, so He said "hi" becomes "He
                    // said ""hi""". If the extracted value is null, Write prints nothing, and a
                    // quoted column shows "".
                    switch (useByteString[ci.BufferColumnIndex])
                    {
                        case true:
                            if (data is string)
                                data = ((string)data).Replace("\"", "\"\"");
                            sw.Write('"');
                            WriteValue(sw, data, isci);
                            sw.Write('"');
                            break;
                        case false:
                            WriteValue(sw, data, isci);
                            break;
                    }
                }
                else
                {
                    // With quoting off, every value, strings included, goes through WriteValue
                    // without escaping or wrapping.
                    WriteValue(sw, data, isci);
                }
                if (c < to)
                    sw.Write(ColumnSeperator);
                c++;
            }
            sw.Write(RowSeperator);
        }

        void WriteValue(StreamWriter sw, Object data,ColumnInfoBase ci)
        {
            // The date branch is tested first and only when DateTimeFormat is non-empty. DateTime
            // and DateTimeOffset values are formatted with it, and anything else is written as is.
            // DT_DATE is not in this list, so its values fall through to the checks below.
            if ((ci.DataType == DataType.DT_DBDATE || ci.DataType == DataType.DT_DBTIMESTAMP ||ci.DataType==DataType.DT_DBTIMESTAMPOFFSET || ci.DataType==DataType.DT_DBTIMESTAMP2) && !String.IsNullOrEmpty(DateTimeFormat))
            {
                if (data is DateTime)
                    sw.Write(((DateTime)data).ToStringInvariant(DateTimeFormat));
                else if (data is DateTimeOffset)
                    sw.Write(((DateTimeOffset)data).ToStringInvariant(DateTimeFormat));
                else
                    sw.Write(data);
                return;
            }

            // Binary columns are written as Base64 text.
            if (data is byte[])
            {
                sw.Write(CryptUtil.Base64Encode((byte[])data));
                return;
            }

           

            // Numeric types use the invariant culture, so 1234.5 always comes out as 1234.5 with a
            // period, whatever the machine's locale.
            if (data is decimal)
            {
                sw.Write(((decimal)data).ToString(CultureInfo.InvariantCulture));
                return;
            }

            if (data is double)
            {
                sw.Write(((double)data).ToString(CultureInfo.InvariantCulture));
                return;
            }

            if (data is float)
            {
                sw.Write(((float)data).ToString(CultureInfo.InvariantCulture));
                return;
            }

            // Anything not matched above is written with StreamWriter's default object formatting;
            // a null writes nothing.
            sw.Write(data);
        }

        #endregion

        #endregion

    }
}
