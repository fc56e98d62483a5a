using System;
using System.IO;
using TelriTor.Common;
using TelriTor.IO;
using TelriTor.IO.Compression;
using Xunit;

namespace TelriTor.Tests.IO
{
    public class CompressionTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own root, and Dispose removes it.
        /// </summary>
        readonly string _root = Path.Combine(Path.GetTempPath(), "h12zip" + Guid.NewGuid().ToString("N"));

        public CompressionTests()
        {
            // Two .txt files, one of them in sub, plus a .log file that the *.txt pattern must
            // leave out.
            Directory.CreateDirectory(Path.Combine(_root, "src", "sub"));
            File.WriteAllText(Path.Combine(_root, "src", "a.txt"), "alpha");
            File.WriteAllText(Path.Combine(_root, "src", "skip.log"), "log");
            File.WriteAllText(Path.Combine(_root, "src", "sub", "b.txt"), "beta");
        }

        public void Dispose()
        {
            Directory.Delete(_root, true);
        }

        static FileSpecs Specs(string path, bool recursive = false)
        {
            return new FileSpecs(path) { Recursive = recursive, CreateTargetFolder = true };
        }

        [Theory]
        [InlineData(CompressionFormat.Zip, null)]
        [InlineData(CompressionFormat.Zip, "s3cret")]
        [InlineData(CompressionFormat.Tar, null)]
        public void FolderRoundTripsThroughOneArchive(CompressionFormat format, string password)
        {
            // The same options go to UnCompress, so the password is also used for extraction.
            var options = new CompressionOptions { ArchiveFormat = format, Password = password, EncryptionAlgorithm = CompressionEncryptionAlgorithm.WinZipAES256 };
            string archive = Path.Combine(_root, "out", "all" + (format == CompressionFormat.Tar ? ".tar" : ".zip"));

            // A recursive pattern keeps the sub folder, so b.txt comes back under x/sub.
            new CompressionHelper().Compress(Specs(Path.Combine(_root, "src", "*.txt"), true), Specs(archive), options);
            new CompressionHelper().UnCompress(Specs(archive), Specs(Path.Combine(_root, "x")), options);

            Assert.Equal("alpha", File.ReadAllText(Path.Combine(_root, "x", "a.txt")));
            Assert.Equal("beta", File.ReadAllText(Path.Combine(_root, "x", "sub", "b.txt")));
            Assert.False(File.Exists(Path.Combine(_root, "x", "skip.log")));
        }

        [Fact]
        public void EachFileGetsItsOwnArchiveWhenProcessedIndividually()
        {
            // ProcessIndividual writes one "<name>.gzip" per matched file into the gz folder.
            var options = new CompressionOptions { ArchiveFormat = CompressionFormat.GZip, ProcessIndividual = true };

            new CompressionHelper().Compress(Specs(Path.Combine(_root, "src", "*.txt")), Specs(Path.Combine(_root, "gz")), options);
            new CompressionHelper().UnCompress(Specs(Path.Combine(_root, "gz", "a.txt.gzip")), Specs(Path.Combine(_root, "back")), options);

            Assert.Equal("alpha", File.ReadAllText(Path.Combine(_root, "back", "a.txt")));
            // The pattern is not recursive, so sub/b.txt is never matched and gets no archive.
            Assert.False(File.Exists(Path.Combine(_root, "gz", "b.txt.gzip")));
        }

        [Theory]
        [InlineData(FileOverwriteAction.SkipAll, "old")]
        [InlineData(FileOverwriteAction.OverwriteAll, "alpha")]
        public void ExistingTargetFileFollowsTheOverwriteAction(FileOverwriteAction action, string expected)
        {
            var options = new CompressionOptions { OverwriteAction = action };
            string archive = Path.Combine(_root, "one.zip");
            new CompressionHelper().Compress(Specs(Path.Combine(_root, "src", "a.txt")), Specs(archive), options);
            Directory.CreateDirectory(Path.Combine(_root, "x"));
            // Seeds the target with "old", so extraction meets an existing file.
            File.WriteAllText(Path.Combine(_root, "x", "a.txt"), "old");

            new CompressionHelper().UnCompress(Specs(archive), Specs(Path.Combine(_root, "x")), options);

            Assert.Equal(expected, File.ReadAllText(Path.Combine(_root, "x", "a.txt")));
        }

        [Fact]
        public void ExistingTargetThrowsWhenAskedTo()
        {
            var options = new CompressionOptions { OverwriteAction = FileOverwriteAction.ThrowException };
            string archive = Path.Combine(_root, "one.zip");
            new CompressionHelper().Compress(Specs(Path.Combine(_root, "src", "a.txt")), Specs(archive), options);

            // The second compress targets an archive that already exists.
            Assert.Throws<IOException>(() => new CompressionHelper().Compress(Specs(Path.Combine(_root, "src", "a.txt")), Specs(archive), options));
        }
    }
}
