using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Tar;
using ICSharpCode.SharpZipLib.Zip;
using TelriTor.Common;

namespace TelriTor.IO.Compression
{
    /// <summary>
    /// Compresses the files a FileSpecs selects (its include and exclude rules applied through
    /// FileSetEx) into Zip, GZip or Tar archives, and extracts such archives into a folder. The
    /// archive formats are SharpZipLib's work.
    /// </summary>
    public class CompressionHelper
    {
        private readonly ILogger _logger;

        public CompressionHelper()
        {
        }

        public CompressionHelper(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// One archive at the target path (inside it when it is a folder, named after the source
        /// folder), or with ProcessIndividual one archive per file in the target folder. Entry
        /// names are the paths below the source folder.
        /// </summary>
        public void Compress(FileSpecs source, FileSpecs target, CompressionOptions options)
        {
            // Entry names and per-file archive names are built relative to this folder, so it must
            // contain the selected files.
            string baseFolder = source.FolderPath;
            List<string> files = new FileSetEx(source).GetLocalPaths().ToList();
            string ext = GetExtension(options.ArchiveFormat);

            // GZip holds only one file, so it always takes the per-file path, whatever
            // ProcessIndividual says.
            if (options.ProcessIndividual || options.ArchiveFormat == CompressionFormat.GZip)
            {
                string targetFolder = GetTargetFolder(target, options);
                foreach (var file in files)
                {
                    // Subfolders are kept: "a/b.txt" gives targetFolder/a/b.txt plus the format's
                    // extension, and WriteArchive creates folder "a".
                    string relative = GetRelativePath(baseFolder, file);
                    string archive = Path.Combine(targetFolder, relative + ext);
                    WriteArchive(archive, baseFolder, new List<string> { file }, options);
                }
            }
            else
            {
                string archive = target.OriginalPath;
                // A target that exists as a folder or ends in a separator is a folder; the archive
                // inside is named after the source folder, so source folder "Logs" gives "Logs"
                // plus the extension.
                if (Directory.Exists(archive) || archive.EndsWith("/") || archive.EndsWith("\\"))
                    archive = Path.Combine(GetTargetFolder(target, options), new DirectoryInfo(baseFolder).Name + ext);
                WriteArchive(archive, baseFolder, files, options);
            }
        }

        /// <summary>
        /// Extracts every archive the source selects into the target folder, keeping entry paths;
        /// a GZip file gives one file named like the archive without its extension.
        /// </summary>
        public void UnCompress(FileSpecs source, FileSpecs target, CompressionOptions options)
        {
            string targetFolder = GetTargetFolder(target, options);
            foreach (var archive in new FileSetEx(source).GetLocalPaths())
            {
                _logger?.FireInfo("Extracting " + archive + " to " + targetFolder);
                switch (options.ArchiveFormat)
                {
                    case CompressionFormat.GZip:
                        using (var input = new GZipInputStream(File.OpenRead(archive)))
                            WriteFile(Path.Combine(targetFolder, Path.GetFileNameWithoutExtension(archive)), input, options);
                        break;
                    case CompressionFormat.Tar:
                        using (var input = new TarInputStream(File.OpenRead(archive), null))
                        {
                            TarEntry entry;
                            while ((entry = input.GetNextEntry()) != null)
                            {
                                // Folder entries are skipped; WriteFile creates parent folders
                                // from the file entries' paths, so empty tar folders are not
                                // recreated.
                                if (!entry.IsDirectory)
                                    WriteFile(GetEntryTarget(targetFolder, entry.Name), input, options);
                            }
                        }
                        break;
                    default:
                        using (var zip = new ZipFile(archive))
                        {
                            if (!string.IsNullOrEmpty(options.Password)) zip.Password = options.Password;
                            foreach (ZipEntry entry in zip)
                            {
                                // An entry outside the target folder throws here and stops the
                                // whole run; entries already written stay on disk.
                                string path = GetEntryTarget(targetFolder, entry.Name);
                                if (entry.IsDirectory)
                                {
                                    Directory.CreateDirectory(path);
                                    continue;
                                }
                                using (var input = zip.GetInputStream(entry))
                                    WriteFile(path, input, options);
                            }
                        }
                        break;
                }
            }
        }

        private void WriteArchive(string archive, string baseFolder, List<string> files, CompressionOptions options)
        {
            // With SkipAll an existing archive is left untouched and nothing is read from the
            // sources.
            if (!CanWrite(archive, options)) return;
            _logger?.FireInfo("Creating " + archive + " with " + files.Count + " file(s)");
            // GetFullPath gives a bare file name such as "out.zip" a real parent folder; its plain
            // directory name would be empty.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(archive)));

            using (var output = File.Create(archive))
            {
                switch (options.ArchiveFormat)
                {
                    case CompressionFormat.GZip:
                        // The outer using owns the file stream; disposing gz first writes the gzip
                        // trailer while the file is still open.
                        using (var gz = new GZipOutputStream(output) { IsStreamOwner = false })
                        {
                            gz.SetLevel(9);
                            // The per-file path always passes exactly one file here.
                            using (var input = File.OpenRead(files[0])) input.CopyTo(gz);
                        }
                        break;
                    case CompressionFormat.Tar:
                        using (var tar = new TarOutputStream(output, null) { IsStreamOwner = false })
                        {
                            foreach (var file in files)
                            {
                                var entry = TarEntry.CreateTarEntry(GetRelativePath(baseFolder, file));
                                // The tar header holds the size before the data, so it must equal
                                // the bytes copied next.
                                entry.Size = new FileInfo(file).Length;
                                entry.ModTime = File.GetLastWriteTimeUtc(file);
                                tar.PutNextEntry(entry);
                                using (var input = File.OpenRead(file)) input.CopyTo(tar);
                                tar.CloseEntry();
                            }
                        }
                        break;
                    default:
                        using (var zip = new ZipOutputStream(output) { IsStreamOwner = false })
                        {
                            zip.SetLevel(9);
                            if (!string.IsNullOrEmpty(options.Comment)) zip.SetComment(options.Comment);
                            bool encrypt = !string.IsNullOrEmpty(options.Password);
                            if (encrypt) zip.Password = options.Password;
                            if (options.CreateDirectoryEntries)
                            {
                                // Every folder below the base folder gets an entry, whether or not
                                // the file selection includes files from it.
                                foreach (var dir in Directory.GetDirectories(baseFolder, "*", SearchOption.AllDirectories))
                                    zip.PutNextEntry(new ZipEntry(GetRelativePath(baseFolder, dir) + "/"));
                            }
                            foreach (var file in files)
                            {
                                var entry = new ZipEntry(GetRelativePath(baseFolder, file)) { DateTime = File.GetLastWriteTime(file) };
                                // The key size is set per entry and must be in place before
                                // PutNextEntry writes the entry header.
                                if (encrypt) entry.AESKeySize = options.EncryptionAlgorithm == CompressionEncryptionAlgorithm.WinZipAES256 ? 256 : 128;
                                zip.PutNextEntry(entry);
                                using (var input = File.OpenRead(file)) input.CopyTo(zip);
                                zip.CloseEntry();
                            }
                        }
                        break;
                }
            }
        }

        private void WriteFile(string path, Stream input, CompressionOptions options)
        {
            if (!CanWrite(path, options)) return;
            // Entry paths may include subfolders that do not exist yet.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var output = File.Create(path)) input.CopyTo(output);
        }

        /// <summary>
        /// False to skip an existing target; throws for one when the action is ThrowException.
        /// </summary>
        private static bool CanWrite(string path, CompressionOptions options)
        {
            // OverwriteAll, OverWrite and DeleteFileBeforeSaving all fall through to true, and
            // File.Create then truncates the file.
            if (!File.Exists(path)) return true;
            if (options.OverwriteAction == FileOverwriteAction.SkipAll) return false;
            if (options.OverwriteAction == FileOverwriteAction.ThrowException)
                throw new IOException("File already exists: " + path);
            return true;
        }

        private static string GetTargetFolder(FileSpecs target, CompressionOptions options)
        {
            string folder = target.OriginalPath;
            if (!Directory.Exists(folder))
            {
                // Either flag is enough to create the folder.
                if (!options.CreateMissingTargetFolder && !target.CreateTargetFolder)
                    throw new DirectoryNotFoundException("Target folder not found: " + folder);
                Directory.CreateDirectory(folder);
            }
            return folder;
        }

        /// <summary>
        /// The file an entry is written to; an entry that would land outside the folder throws.
        /// </summary>
        private static string GetEntryTarget(string folder, string entryName)
        {
            // The trailing separator keeps a sibling like "C:\outside\x" from passing the prefix
            // test for root "C:\out\".
            string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // Leading slashes are stripped after turning backslashes into slashes, so a rooted
            // name like "/etc/x" stays below root instead of replacing it in Path.Combine.
            string path = Path.GetFullPath(Path.Combine(root, entryName.Replace('\\', '/').TrimStart('/')));
            if (!path.StartsWith(root, StringComparison.Ordinal))
                throw new IOException("Archive entry points outside the target folder: " + entryName);
            return path;
        }

        private static string GetRelativePath(string baseFolder, string path)
        {
            string root = Path.GetFullPath(baseFolder).TrimEnd('/', '\\') + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(path);
            // A file outside the base folder is stored under its file name alone.
            string relative = full.StartsWith(root, StringComparison.Ordinal) ? full.Substring(root.Length) : Path.GetFileName(full);
            // Entry names always use "/", whatever the platform separator.
            return relative.Replace('\\', '/');
        }

        private static string GetExtension(CompressionFormat format)
        {
            string ext = format.CompressionExtension();
            // The extension may come with or without its dot; both give ".ext".
            return ext.StartsWith(".") ? ext : "." + ext;
        }
    }
}
