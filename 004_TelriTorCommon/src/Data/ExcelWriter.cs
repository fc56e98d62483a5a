/*
 * Opens the text output for a generated file after checking the overwrite and append rules; the
 * output is an in-memory buffer, a stream-connection writer or a plain file writer, and subclasses
 * write through the protected writer. The constructor reads _path and _arg, which the base
 * constructor has already set, and picks the target through inMemoryMode. In memory mode, ToString
 * returns everything written so far, and Close closes the writer before the base cleanup runs.
 */
using System;
using System.IO;
using System.Text;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data.MapFile;
using TelriTor.Common.IO;
namespace TelriTor.Common.Data {
    internal class ExcelWriter : DataWriterBase {
        protected TextWriter writer;
        StringBuilder sb;
        protected ExcelWriter(string path, CsvGenArgs arg) : base(path, arg) {
            // With neither Overwrite nor Append set, an existing file needs a Yes or YesAll answer
            // from ConfirmHandler; any other answer, or no handler at all, aborts with an
            // exception.
            if (!arg.Overwrite && !arg.Append) {
                if (File.Exists(_path)) {
                    if (arg.ConfirmHandler != null) {
                        var response = arg.ConfirmHandler(new ConsoleApp.ConfirmPromptRequest(_path, "Overwrite", 1)).Response;
                        Boolean confirmed = response == ConsoleApp.ResponseType.Yes || response == ConsoleApp.ResponseType.YesAll;
                        if (!confirmed)
                            throw new Exception("File [" + _path + "] already exist. Set Overwrite=true to ovewrite. exiting");
                    } else
                        throw new Exception("File [" + _path + "] already exist. Set Overwrite=true to ovewrite. exiting");
                }
            }
            if (arg.Append) {
                // Appending to a non-empty file skips the header row unless
                // AllowHeaderRowAppendForNonEmptyFile is set; a missing or empty file still gets a
                // header.
                if (!arg.AllowHeaderRowAppendForNonEmptyFile && File.Exists(_path) && new FileInfo(_path).Length > 0)
                    SkipHeaderForAppend = true;
            }
            // When NoBOMForUTF8 is set, a null encoding is also treated as UTF-8.
            var tmp = arg.Encoding;
            var enc = tmp; //Default.
            // Drops the byte order mark when the configured encoding is UTF-8.
            if (arg.NoBOMForUTF8 && (tmp == null || tmp is UTF8Encoding))
                enc = (new UTF8Encoding(false));
            if (inMemoryMode) {
                sb = new StringBuilder();
                writer = new StringWriterWithEncoding(sb, enc);
            } else {
                if (arg.StreamConnection != null) {
                    writer = arg.StreamConnection.GetStreamWriter(new FileSpecs(_path) {
                        Append = arg.Append, Encoding = enc, CompressionType = arg.CompressFile ? FileCompressionType.ZIP : FileCompressionType.None
                    });
                } else
                    writer = new StreamWriter(_path, arg.Append, enc);
            }
        }
        /// <summary>
        /// False when DisableInMemory is set. Otherwise, without map-file input support, output
        /// stays in memory only when no path is given and an OutputSetter exists; with input
        /// support enabled, output is always in memory, whether or not a path is given.
        /// </summary>
        protected bool inMemoryMode { get {
                if (_arg.DisableInMemory)
                    return false;
                else if (_arg.MapInfo == null || !_arg.MapInfo.EnableInputSupport) {
                    if (!String.IsNullOrEmpty(_path) || _arg.OutputSetter == null)
                        return false;
                }
                return true;
            } }
        public override string ToString() {
            // sb exists only in memory mode.
            if (sb != null)
                return sb.ToString();
            else
                return base.ToString();
        }
        protected override void Close() {
            if (writer != null)
                writer.Close();
            base.Close();
        }
    }
}
