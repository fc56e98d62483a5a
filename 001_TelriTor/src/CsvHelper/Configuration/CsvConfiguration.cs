// The CsvHelper settings that the project's own CSV code (CsvParserLite, CsvFactory) reads; the
// record parsing itself is handed on to the CsvHelper package (see CsvParser.cs).
using System;
using System.Globalization;
using System.Text;

namespace CsvHelper.Configuration
{
    public class CsvConfiguration
    {
        public string Delimiter { get; set; } = ",";
        public char Quote { get; set; } = '"';
        public char Comment { get; set; } = '#';
        public bool AllowComments { get; set; }
        public bool HasHeaderRecord { get; set; } = true;
        public Encoding Encoding { get; set; } = Encoding.UTF8;
        public CultureInfo CultureInfo { get; set; } = CultureInfo.CurrentCulture;
        public bool IgnoreBlankLines { get; set; } = true;
        public bool IgnoreQuotes { get; set; }
        public bool TrimFields { get; set; }

        /// <summary>
        /// A record whose fields are all empty is skipped.
        /// </summary>
        public bool SkipEmptyRecords { get; set; }

        /// <summary>
        /// A record that fails to parse is skipped instead of raising the error.
        /// </summary>
        public bool IgnoreReadingExceptions { get; set; }

        /// <summary>
        /// GetField of an index past the record's end throws CsvMissingFieldException; otherwise it
        /// gives null.
        /// </summary>
        public bool WillThrowOnMissingField { get; set; } = true;

        /// <summary>
        /// A record with another field count than the first one throws CsvBadDataException.
        /// </summary>
        public bool DetectColumnCountChanges { get; set; }

        /// <summary>
        /// Gets the raw record of a field with a stray quote; null lets such data through.
        /// </summary>
        public Action<string> BadDataCallback { get; set; }

        /// <summary>
        /// Returns true for a record that Read passes over.
        /// </summary>
        public Func<string[], bool> ShouldSkipRecord { get; set; }
    }
}
