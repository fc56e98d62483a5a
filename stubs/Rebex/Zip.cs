// Stand-in for the Rebex zip reader (Rebex.IO.Compression), which no registry serves without a
// paid licence. Hands on to System.IO.Compression.
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace Rebex.IO
{
    public enum TraversalMode
    {
        NonRecursive,
        Recursive
    }
}

namespace Rebex.IO.Compression
{
    /// <summary>
    /// Reads a zip archive from a stream.
    /// </summary>
    public class ZipArchive
    {
        private readonly System.IO.Compression.ZipArchive _archive;

        public ZipArchive(Stream stream)
        {
            _archive = new System.IO.Compression.ZipArchive(stream, System.IO.Compression.ZipArchiveMode.Read);
        }

        /// <summary>
        /// Top-level items whose name matches the wildcard pattern (* and ?), in archive order.
        /// </summary>
        public IEnumerable<ZipItem> GetItems(string pattern, TraversalMode mode)
        {
            var regex = new Regex("^" + Regex.Escape(pattern).Replace("\\*", ".*").Replace("\\?", ".") + "$", RegexOptions.IgnoreCase);
            foreach (var entry in _archive.Entries)
            {
                string name = entry.FullName.Replace('\\', '/').TrimEnd('/');
                if (name.Contains("/")) continue;
                if (regex.IsMatch(name)) yield return new ZipItem(entry);
            }
        }
    }

    /// <summary>
    /// One item of a zip archive; folders keep their trailing slash in Name.
    /// </summary>
    public class ZipItem
    {
        private readonly System.IO.Compression.ZipArchiveEntry _entry;

        internal ZipItem(System.IO.Compression.ZipArchiveEntry entry)
        {
            _entry = entry;
        }

        public string Name { get { return _entry.FullName; } }

        public Stream Open()
        {
            return _entry.Open();
        }
    }
}
