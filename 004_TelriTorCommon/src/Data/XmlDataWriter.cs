/*
 * Writes data rows as XML by wrapping the base class's text writer in an XmlWriter; the header
 * call writes the declaration and opens the root element, row calls write the data, and the footer
 * call closes everything. WriteHeader must come before the rows and WriteFooter after them,
 * because the footer closes the root element that the header opened. ToString flushes the
 * XmlWriter before returning the base text, and Dispose closes both writers while swallowing
 * errors.
 */
using System;
using System.Xml;
using TelriTor.Common.Data.MapFile;

namespace TelriTor.Common.Data {
    partial class XmlDataWriter : XmlDataWriterBase, IDataWriter, IDisposable {
        XmlWriter writer;
        const string ROOT_BEGIN_END_DUMMY = "__root__";

        bool _splitFiles;
        const string DUMMY_STR2 = "<__root__>";
        const string DUMMY_STR3 = "</__root__>";

        public XmlDataWriter(string path, CsvGenArgs arg) : base(path, arg) {
            // The XmlWriter wraps base.writer, so everything it emits reaches the same target; the
            // in-memory flag and the declaration setting are fixed here.
            writer = GetWriterFromInnerWriter(base.writer, path, arg, inMemoryMode, arg.DoNotOutputXmlDeclaration);
            // Splitting is active only when SplitFiles is set and a MaxSizePerFile value is given.
            _splitFiles = arg != null && arg.SplitFiles && !string.IsNullOrEmpty(arg.MaxSizePerFile);
        }

        public override string ToString() {
            // Flushing pushes buffered XML into the inner writer so the base text is complete; a
            // failed flush, such as on a closed writer, is ignored.
            try {
                writer.Flush();
            } catch (Exception) {
            }
            return base.ToString();
        }

        public void WriteHeader(string[] columns) {
            if (!_arg.DoNotOutputXmlDeclaration) {
                // An XmlStandalone value of "yes", in any letter case, writes standalone="yes";
                // any other value, or none, writes a plain declaration.
                if (!string.IsNullOrEmpty(_arg.XmlStandalone)) {
                    if (_arg.XmlStandalone.ToLowerInvariant() == "yes")
                        writer.WriteStartDocument(true);
                    else
                        writer.WriteStartDocument();
                } else
                    writer.WriteStartDocument();
            }

            OuterSetOutputProperties(a => WriteOutputPropertiesElement(a));

            if (string.IsNullOrEmpty(_arg.XmlRootElement))
                return; //User must specify root in case of multi root hierarchy

            string xml_root_begin = string.Empty;
            if (!_arg.DoNotOutputNullProperty)
            {
                xml_root_begin = GetNullPropertyNsForRootElement(null);
                OutputSimpleElement("xsi", "nil", "true", first: false);
            }
            else
            {
                xml_root_begin = GetNullPropertyNsForRootElement(null);
            }
            
            int extra_xml_element = WriteExtraXmlNameSpaceAttributes(_arg.XmlNameSpaces, xml_root_begin);
            
            WriteExtraXmlElements();

            WriteConstRawData(25);
        }

        public void WriteFooter() {
            
            // Closes the root only when a root element is configured, which matches the case where
            // the header opened one.
            if (!string.IsNullOrEmpty(_arg.XmlRootElement)) {
                WriteXmlCloseRootElement();
            }
            OuterRestoreOutputProperties(a => OutputRawCloseSimpleElement(a));

            // WriteEndDocument is called only when the header ran WriteStartDocument.
            if (!_arg.DoNotOutputXmlDeclaration) writer.WriteEndDocument();
            WriteConstRawData(3);
        }

        public void Write(string data) {

            WriteRawValue(data);
        }

        public void WriteRow(string[] columnNames, string[] columnValues, object[] columnValuesRaw) {
            WriteRow(columnNames, columnValues, columnValuesRaw, false);
        }

        XmlWriter XmlOutput { get { return writer; } set { writer = value; } }

        public void CloseWriter() {
            base.Close();
        }

        public void Dispose() {
            // Any exception during close is swallowed, so Dispose does not throw.
            try {
                if (writer != null)
                    writer.Close();
                CloseWriter();
            } catch (Exception) {
            }
        }
    }
}
