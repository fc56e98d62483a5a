// The record parser of the project's CsvHelper copy. The splitting of text into fields (quotes,
// delimiter, comments, blank lines) is handed on to the served CsvHelper package, referenced
// under the alias CsvHelperLib because its namespace is the same as this copy's.
extern alias CsvHelperLib;

using System.IO;
using CsvHelper.Configuration;
using Lib = CsvHelperLib::CsvHelper;

namespace CsvHelper
{
    public class CsvParser : ICsvParser
    {
        private readonly Lib.CsvParser _parser;

        public CsvParser(TextReader reader)
            : this(reader, new CsvConfiguration())
        {
        }

        public CsvParser(TextReader reader, CsvConfiguration configuration)
        {
            Configuration = configuration;
            var libConfig = new Lib.Configuration.Configuration
            {
                Delimiter = configuration.Delimiter,
                Quote = configuration.Quote,
                Comment = configuration.Comment,
                AllowComments = configuration.AllowComments,
                IgnoreBlankLines = configuration.IgnoreBlankLines,
                IgnoreQuotes = configuration.IgnoreQuotes,
                CultureInfo = configuration.CultureInfo,
                Encoding = configuration.Encoding,
                TrimOptions = configuration.TrimFields ? Lib.Configuration.TrimOptions.Trim : Lib.Configuration.TrimOptions.None,
                BadDataFound = null
            };
            if (configuration.BadDataCallback != null)
                libConfig.BadDataFound = context => configuration.BadDataCallback(context.RawRecord);
            _parser = new Lib.CsvParser(reader, libConfig);
        }

        public CsvConfiguration Configuration { get; private set; }

        public string RawRecord
        {
            get { return _parser.Context.RawRecord; }
        }

        public int Row
        {
            get { return _parser.Context.RawRow; }
        }

        public string[] Read()
        {
            return _parser.Read();
        }

        public void Dispose()
        {
            _parser.Dispose();
        }
    }

    /// <summary>
    /// The writer of the project's CsvHelper copy; hands on to the CsvHelper package's writer.
    /// </summary>
    public class CsvWriter : ICsvWriter
    {
        private readonly Lib.CsvWriter _writer;

        public CsvWriter(TextWriter writer)
            : this(writer, new CsvConfiguration())
        {
        }

        public CsvWriter(TextWriter writer, CsvConfiguration configuration)
        {
            _writer = new Lib.CsvWriter(writer, new Lib.Configuration.Configuration
            {
                Delimiter = configuration.Delimiter,
                Quote = configuration.Quote,
                CultureInfo = configuration.CultureInfo,
                Encoding = configuration.Encoding
            });
        }

        public void Dispose()
        {
            _writer.Dispose();
        }
    }
}
