// Stand-in for the Rebex file set and transfer options (Rebex.IO), which no registry serves
// without a paid licence: a set of files below a base folder chosen by wildcard patterns. Own code;
// the file system work is System.IO's.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace Rebex.IO
{
    /// <summary>
    /// What IsMatch is asked about: a file, or a folder met while walking the tree.
    /// </summary>
    public enum FileSetMatchMode
    {
        File,
        FoundInDirectory
    }

    /// <summary>
    /// Whether a transfer keeps or removes the source.
    /// </summary>
    public enum TransferMethod
    {
        Copy,
        Move
    }

    /// <summary>
    /// What a transfer does with a target that exists.
    /// </summary>
    public enum ActionOnExistingFiles
    {
        ThrowException,
        SkipAll,
        OverwriteAll
    }

    /// <summary>
    /// Files below BasePath that match an included wildcard pattern (* and ?, case ignored); a
    /// recursive pattern matches the file name in any subfolder. Paths given to IsMatch are
    /// relative to BasePath, with '/' or '\' between parts.
    /// </summary>
    public class FileSet
    {
        private readonly List<KeyValuePair<Regex, TraversalMode>> _includes = new List<KeyValuePair<Regex, TraversalMode>>();

        public string BasePath { get; set; }

        public void Include(string pattern, TraversalMode mode)
        {
            var regex = new Regex("^" + Regex.Escape(pattern).Replace("\\*", ".*").Replace("\\?", ".") + "$", RegexOptions.IgnoreCase);
            _includes.Add(new KeyValuePair<Regex, TraversalMode>(regex, mode));
        }

        public virtual bool IsMatch(string relativePath, FileSetMatchMode mode)
        {
            string[] parts = relativePath.Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var include in _includes)
            {
                bool recursive = include.Value == TraversalMode.Recursive;
                if (mode == FileSetMatchMode.FoundInDirectory)
                {
                    if (recursive) return true;
                    continue;
                }
                if ((parts.Length == 1 || recursive) && parts.Length > 0 && include.Key.IsMatch(parts[parts.Length - 1]))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Full paths of the files in the set, walking only the folders IsMatch lets in.
        /// </summary>
        public IEnumerable<string> GetLocalPaths()
        {
            var found = new List<string>();
            if (Directory.Exists(BasePath)) Walk(BasePath, "", found);
            return found;
        }

        private void Walk(string dir, string relative, List<string> found)
        {
            foreach (var file in Directory.GetFiles(dir))
            {
                string rel = relative + Path.GetFileName(file);
                if (IsMatch(rel, FileSetMatchMode.File)) found.Add(file);
            }
            foreach (var sub in Directory.GetDirectories(dir))
            {
                string rel = relative + Path.GetFileName(sub);
                if (IsMatch(rel, FileSetMatchMode.FoundInDirectory)) Walk(sub, rel + "/", found);
            }
        }
    }
}

namespace Rebex.IO.Compression
{
    /// <summary>
    /// Which local header fields are checked against the central directory when reading a zip.
    /// </summary>
    [Flags]
    public enum ZipLocalHeaderVerificationModes
    {
        None = 0,
        Crc = 1,
        CompressedLength = 2,
        UncompressedLength = 4,
        All = Crc | CompressedLength | UncompressedLength
    }

    /// <summary>
    /// Encryption of zip entries written with a password.
    /// </summary>
    public enum EncryptionAlgorithm
    {
        WinZipAes,
        WinZipAES256
    }

    /// <summary>
    /// How zip entries are packed (values come from the caller's enum by name).
    /// </summary>
    public enum CompressionMethod
    {
    }
}
