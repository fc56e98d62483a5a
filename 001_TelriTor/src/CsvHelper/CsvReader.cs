using System;
using System.IO;
using System.Linq;
using CsvHelper.Configuration;

namespace CsvHelper
{
    /// <summary>
    /// Reads one record per Read call and applies the configuration's record rules: skipped and
    /// empty records, trimming, column count changes and read errors. ReadHeader takes the record
    /// read last as the header.
    /// </summary>
    public class CsvReader : ICsvReader
    {
        /// <summary>
        /// Field count of the first accepted record. It is -1 until then and is only tracked while
        /// DetectColumnCountChanges is on.
        /// </summary>
        private int _columnCount = -1;

        public CsvReader(TextReader reader)
            : this(reader, new CsvConfiguration())
        {
        }

        public CsvReader(TextReader reader, CsvConfiguration configuration)
            : this(new CsvParser(reader, configuration))
        {
        }

        public CsvReader(ICsvParser parser)
        {
            Parser = parser;
        }

        public CsvConfiguration Configuration
        {
            get { return Parser.Configuration; }
        }

        public ICsvParser Parser { get; private set; }
        public string[] FieldHeaders { get; private set; }
        public string[] CurrentRecord { get; private set; }

        public int Row
        {
            get { return Parser.Row; }
        }

        /// <summary>
        /// Loops until a record is accepted or the data ends. Skipped, empty and, with
        /// IgnoreReadingExceptions, failing records never reach the caller.
        /// </summary>
        public bool Read()
        {
            while (true)
            {
                string[] record;
                try
                {
                    record = Parser.Read();
                }
                catch (Exception ex)
                {
                    // The failing record is dropped and reading goes on with the next one.
                    if (Configuration.IgnoreReadingExceptions) continue;
                    throw new CsvReaderException("Error reading line " + Row + ": " + ex.Message, ex);
                }

                // Set before the null check, so CurrentRecord is null after the end and ReadHeader
                // then returns false.
                CurrentRecord = record;
                if (record == null) return false;

                // Trimming runs before the skip checks, so a record of blanks counts as empty for
                // SkipEmptyRecords.
                if (Configuration.TrimFields)
                {
                    for (int i = 0; i < record.Length; i++)
                        record[i] = record[i].Trim();
                }

                if (Configuration.SkipEmptyRecords && record.All(string.IsNullOrEmpty)) continue;
                if (Configuration.ShouldSkipRecord != null && Configuration.ShouldSkipRecord(record)) continue;

                if (Configuration.DetectColumnCountChanges)
                {
                    // A mismatched record leaves the expected count unchanged. For example, with 3
                    // fields first, a 4-field record throws or is dropped, and the next 3-field
                    // record passes.
                    if (_columnCount >= 0 && _columnCount != record.Length)
                    {
                        var ex = new CsvBadDataException("Line " + Row + " has " + record.Length + " fields where " + _columnCount + " were expected.");
                        if (!Configuration.IgnoreReadingExceptions) throw ex;
                        continue;
                    }
                    _columnCount = record.Length;
                }

                return true;
            }
        }

        public bool ReadHeader()
        {
            // Does not read anything. Without a prior Read, or after the end, FieldHeaders becomes
            // null.
            FieldHeaders = CurrentRecord;
            return FieldHeaders != null;
        }

        public string GetField(int index)
        {
            // Negative indexes, indexes past the end and a null CurrentRecord all count as
            // missing.
            if (CurrentRecord != null && index >= 0 && index < CurrentRecord.Length)
                return CurrentRecord[index];

            if (Configuration.WillThrowOnMissingField)
                throw new CsvMissingFieldException("Field at index " + index + " does not exist in line " + Row + ".") { FieldIndex = index };

            return null;
        }

        public void Dispose()
        {
            Parser.Dispose();
        }
    }
}
