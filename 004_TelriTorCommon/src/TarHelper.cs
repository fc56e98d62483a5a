/*
 * Reads tar archives, plain or gzip-compressed, and either writes each entry under an output
 * directory or, when no directory is given, appends file contents to TarParserInfo.Stream. Gzip
 * input is fully decompressed into memory first, because the tar parser seeks and reads Position.
 * The two GetUncompressedTarGz methods supply a MemoryStream as that target when the caller gives
 * none, then rewind it for reading. In stream mode, later files can have their byte-order mark and
 * first CSV line removed so that the parts join into one text.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;


namespace TelriTor.Common
{
    /// <summary>
    /// Holds an executable and its argument string as two plain properties.
    /// </summary>
    public class CommandLineInfo
    {
        public CommandLineInfo() { }
        private string _exec;
        private string _args;
        public string exec { get { return _exec; } set { _exec = value; } }
        public string args { get { return _args; } set { _args = value; } }
    }


    /// <summary>
    /// Stream is the target used when no output directory is given. With IsCsv and HasHeader both
    /// set, every extracted file after the first loses its first line.
    /// </summary>
    public class TarParserInfo
    {
        public string FilePath;
        public Stream Stream;
        public bool IsCsv;
        public bool HasHeader;
    }

    /// <summary>
    /// Class that allows you to Extract/Compress Tar files (.tar / .tar.gz)
    /// </summary>
    public class Tar
    {
        /// <summary>
        /// When info already carries a Stream, the extracted data goes to that stream, and the
        /// returned reader wraps the new, empty MemoryStream.
        /// </summary>
        public static StreamReader GetUncompressedTarGzStreamReader(Stream inputStream, TarParserInfo info = null)
        {
            var ms = new MemoryStream();

            if (info == null || info.Stream == null)
            {
                if (info == null)
                    info = new TarParserInfo { Stream = ms };
                else
                    info.Stream = ms;
            }

            ExtractTarGz(inputStream, null, info);
            // Rewinds so that reading starts at the first extracted byte rather than at the end.
            ms.Position = 0;
            return new StreamReader(ms);
        }

        /// <summary>
        /// Follows the same target rules as the reader version, but returns the rewound
        /// MemoryStream itself.
        /// </summary>
        public static Stream GetUncompressedTarGzStream(Stream inputStream, TarParserInfo info = null)
        {
            var ms = new MemoryStream();

            if (info == null || info.Stream == null)
            {
                if (info == null)
                    info = new TarParserInfo { Stream = ms };
                else
                    info.Stream = ms;
            }

            ExtractTarGz(inputStream, null, info);
            ms.Position = 0;
         return ms;
        }


        /// <summary>
        /// Extracts contents of the Tar.gz file into the output directory
        /// </summary>
        /// <param name="filename">File archive</param>
        /// <param name="outputDir">Output directory</param>
        public static void ExtractTarGz(String filename, string outputDir, TarParserInfo info=null)
        {
            // A GZipStream is not seekable, so copy it first to a MemoryStream
            using (FileStream stream = File.OpenRead(filename))
                ExtractTarGz(stream, outputDir, info);
        }

        /// <summary>
        /// GZipStream cannot seek, so the whole decompressed archive is copied into a MemoryStream
        /// first, and memory use grows with the uncompressed size. Disposing the GZipStream also
        /// closes the stream that was passed in.
        /// </summary>
        public static void ExtractTarGz(Stream stream, string outputDir, TarParserInfo info=null)
        {
            int size;
            byte[] buffer = new byte[4096];

            using (GZipStream gzip = new GZipStream(stream, CompressionMode.Decompress))
            {
                using (var memStream = new MemoryStream())
                {
                    while ((size = gzip.Read(buffer, 0, buffer.Length)) > 0)
                        memStream.Write(buffer, 0, size);

                    gzip.Close();
                    memStream.Seek(0, SeekOrigin.Begin);
                    ExtractTar(memStream, outputDir, info);
                }
            }
        }
        /// <summary>
        /// Extracts contents of the Tar file into the output directory
        /// </summary>
        /// <param name="filename">File file</param>
        /// <param name="outputDir">Output directory</param>
        public static void ExtractTar(String filename, String outputDir, TarParserInfo info = null)
        {
            using (FileStream f = File.OpenRead(filename))
                ExtractTar(f, outputDir, info);
        }

        /// <summary>
        /// Walks 512-byte headers. It reads the 100-byte name, seeks to offset 124 for the 12-byte
        /// octal size, seeks on to offset 156 for the type byte, then skips to the end of the
        /// header at 512. Entry data follows and is padded to the next 512 boundary. The loop stops
        /// at the first header whose name is blank, such as the zero blocks that end an archive.
        /// </summary>
        public static void ExtractTar(Stream sourceStream, String outputDir, TarParserInfo info = null)
        {
            byte[] buffer = new byte[100];
            String longName = String.Empty;
            int i = 0;
            while (true)
            {
                sourceStream.Read(buffer, 0, 100);
                // When the previous record was a long-name record, its text replaces the 100-byte
                // name field for this entry.
                var name = String.IsNullOrEmpty(longName) ? Encoding.ASCII.GetString(buffer).Trim('\0') : longName;

                if (String.IsNullOrWhiteSpace(name))
                    break;
                long fileSkip = sourceStream.Seek(124 - 100, SeekOrigin.Current);
                sourceStream.Read(buffer, 0, 12);
                // Size is parsed as octal, so "00000001750" gives 1000 bytes.
                long size = Convert.ToInt64(Encoding.UTF8.GetString(buffer, 0, 12).Trim('\0').Trim(), 8);

                long ignore = sourceStream.Seek(20, SeekOrigin.Current);

                int @byte = sourceStream.ReadByte();
                long ignore2 = sourceStream.Seek(512 - 124 - 12 - 21, SeekOrigin.Current);

                // Type byte 76 is ASCII 'L'. Such a record's data holds the next entry's full
                // name, which is kept in longName and cleared again after that entry.
                if (@byte == 76)
                {
                    var buf = new byte[size];
                    var size2 = sourceStream.Read(buf, 0, buf.Length);
                    longName = Encoding.ASCII.GetString(buf).Trim('\0');
                }
                else
                {
                    longName = string.Empty;
                    String outputFileName = null;
                    // With no output directory, outputFileName stays null and the entry's data
                    // goes to info.Stream instead of a file.
                    if (!string.IsNullOrEmpty(outputDir))
                        outputFileName = GetOutputPath(outputDir, name);

                    if (outputFileName != null)
                    {
                        String directory = Path.GetDirectoryName(outputFileName);
                        if (!Directory.Exists(directory))
                            Directory.CreateDirectory(directory);
                    }
                    // Names ending in '/' are directory entries. Their folder is created above,
                    // and no data is read for them.
                    if (!name.EndsWith("/"))
                    {
                        if (outputFileName == null)
                        {
                            // i counts file entries handled in stream mode, so the first file (i
                            // == 1) keeps its byte-order mark and header line.
                            i++;
                            var buf = new byte[size];
                            sourceStream.Read(buf, 0, buf.Length);

                            int startIndex = 0;

                            // IndexOf returns the preamble length only when the buffer starts with
                            // it. Each encoding is tried while nothing has matched yet, so a UTF-8
                            // mark EF BB BF gives a start index of 3.
                            if (i > 1)
                            {
                                startIndex = IndexOf(buf, Encoding.UTF8.GetPreamble());
                                if (startIndex == 0) //UTF16
                                    startIndex = IndexOf(buf, Encoding.Unicode.GetPreamble());
                                if (startIndex == 0) //UTF7
                                    startIndex = IndexOf(buf, Encoding.UTF7.GetPreamble());
                                if (startIndex == 0) //UTF16 big endian
                                    startIndex = IndexOf(buf, Encoding.BigEndianUnicode.GetPreamble());
                            }

                            // Skips bytes up to and including the first '\n' after any mark, which
                            // drops the header line that each later file repeats.
                            if (info != null && info.IsCsv && info.HasHeader && i > 1 && buf.Length > 0) //Remove CSV Header (not file header) - varies per aggtregates though
                            {
                                char ch;
                                do
                                {
                                    ch = (char)buf[startIndex];
                                    startIndex++;
                                } while (ch != '\n');
                            }
                            // When info has no Stream, the entry data is read and then discarded.
                            if (info != null && info.Stream != null)
                                info.Stream.Write(buf, startIndex, buf.Length - startIndex);
                        }
                        else
                        {
                            // FileMode.Create overwrites any existing file at that path.
                            using (FileStream fs = File.Open(outputFileName, FileMode.Create, FileAccess.Write))
                            {
                                var buf = new byte[size];
                                var size2 = sourceStream.Read(buf, 0, buf.Length);
                                fs.Write(buf, 0, buf.Length);
                            }
                        }
                    }
                }
            
                // Moves to the next 512-byte boundary. For example, 1000 bytes of data starting at
                // 512 end at 1512, and 1512 % 512 = 488 gives a seek of 24, to 1536. When the
                // position is already aligned, the offset is 0.
                var pos = sourceStream.Position;

                var offset = 512 - (pos % 512);
                if (offset == 512) {
                    offset = 0;
                }

              long ignore2123 = sourceStream.Seek(offset, SeekOrigin.Current);

            }
        }

        /// <summary>
        /// Resolves the entry name against the full output path with a trailing separator. Any
        /// result outside that directory, such as one from "../x", throws InvalidDataException. The
        /// added separator keeps a sibling such as "out2" from passing the prefix test for "out",
        /// and the test ignores case.
        /// </summary>
        private static string GetOutputPath(string outputDir, string name)
        {
            string baseDir = Path.GetFullPath(outputDir);
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()) && !baseDir.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                baseDir += Path.DirectorySeparatorChar;

            string fullPath = Path.GetFullPath(Path.Combine(baseDir, name));
            if (!fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                throw new InvalidDataException("Tar entry '" + name + "' resolves outside the output directory.");

            return fullPath;
        }

        /// <summary>
        /// Checks only whether byteArray begins with subByteArray, and returns its length on a
        /// match or 0 otherwise. A null or shorter byteArray gives 0, and an empty subByteArray
        /// matches with length 0.
        /// </summary>
        private static int IndexOf(byte[] byteArray, byte[] subByteArray)
        {
            bool isFound = true;
            if (byteArray != null) {
                if (byteArray.Length >= subByteArray.Length)
                {
                    //just compare first few bytes
                    for (var i = 0; i < subByteArray.Length; i++)
                    {
                        if (subByteArray[i] != byteArray[i])
                        {
                            isFound = false;
                            break;
                        }
                    }
                }
                else
                    isFound = false;
            }
            else
                isFound = false;

            return isFound ? subByteArray.Length:0;
        }
    }



}
