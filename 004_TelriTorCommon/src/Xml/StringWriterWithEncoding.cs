using System.IO;
using System.Text;

namespace TelriTor.Common.IO
{
    /// <summary>
    /// A StringWriter that reports the given encoding, so an XmlWriter over it writes that
    /// encoding in the declaration instead of UTF-16.
    /// </summary>
    public class StringWriterWithEncoding : StringWriter
    {
        private readonly Encoding _encoding;

        public StringWriterWithEncoding(Encoding encoding)
        {
            _encoding = encoding;
        }

        public StringWriterWithEncoding(StringBuilder sb, Encoding encoding) : base(sb)
        {
            _encoding = encoding;
        }

        public override Encoding Encoding
        {
            get { return _encoding ?? base.Encoding; }
        }
    }
}
