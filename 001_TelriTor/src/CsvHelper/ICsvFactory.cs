using System;
using System.IO;
using CsvHelper.Configuration;

namespace CsvHelper
{
    /// <summary>
    /// Creates the parser, reader and writer types (CsvFactory).
    /// </summary>
    public interface ICsvFactory
    {
        ICsvParser CreateParser(TextReader reader, CsvConfiguration configuration);
        ICsvParser CreateParser(TextReader reader);
        ICsvReader CreateReader(TextReader reader, CsvConfiguration configuration);
        ICsvReader CreateReader(TextReader reader);
        ICsvReader CreateReader(ICsvParser parser);
        ICsvWriter CreateWriter(TextWriter writer, CsvConfiguration configuration);
        ICsvWriter CreateWriter(TextWriter writer);
    }

    /// <summary>
    /// Splits text into records of fields.
    /// </summary>
    public interface ICsvParser : IDisposable
    {
        CsvConfiguration Configuration { get; }

        /// <summary>
        /// The next record's fields, or null at the end of the data.
        /// </summary>
        string[] Read();

        /// <summary>
        /// The text of the record read last, as it stands in the data.
        /// </summary>
        string RawRecord { get; }

        /// <summary>
        /// The line the record read last ends on.
        /// </summary>
        int Row { get; }
    }

    /// <summary>
    /// Reads records one at a time, with the header and the options of its configuration.
    /// </summary>
    public interface ICsvReader : IDisposable
    {
        CsvConfiguration Configuration { get; }
        ICsvParser Parser { get; }
        string[] FieldHeaders { get; }
        string[] CurrentRecord { get; }
        int Row { get; }
        bool Read();
        bool ReadHeader();
        string GetField(int index);
    }

    /// <summary>
    /// Writes records of fields (CsvWriter).
    /// </summary>
    public interface ICsvWriter : IDisposable
    {
    }
}
