using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using TelriTor.Common;
using Xunit;

namespace TelriTor.Tests.Common
{
    public class FileTests
    {
        [Theory]
        [InlineData("a*.txt", "abc.txt", true)]
        [InlineData("a*.txt", "abc.txt1", false)]
        [InlineData("a?.txt", "ab.txt", true)]
        [InlineData("a?.txt", "abc.txt", false)]
        [InlineData("a.txt", "abtxt", false)]
        public void WildcardMatchesWholeName(string pattern, string name, bool match)
        {
            Assert.Equal(match, new Wildcard(pattern).IsMatch(name));
        }

        [Fact]
        public void WildcardPassesRegexThrough()
        {
            Assert.Equal(@"^a\d$", Wildcard.WildcardToRegex(@"^a\d$", true));
        }

        [Theory]
        [InlineData("{{YY}}{{MM}}/{{HH24}}{{MI}}{{SS}}", "2403/140709")]
        [InlineData("{{YYYY}}_{{HH}}", "2024_14")]
        [InlineData("{{HH12}}", "02")]
        [InlineData("{{DATAROOT}}/arch", "/data/arch")]
        [InlineData("/plain/path", "/plain/path")]
        public void ArchiveFolderPlaceholders(string folder, string expected)
        {
            var s = new ArchiveSetting { FolderPath = folder, DataRoot = "/data" };
            s.ExpandPlaceHolders("", new DateTime(2024, 3, 5, 14, 7, 9));
            Assert.Equal(expected, s.FolderPathWithoutPlaceholder);
        }

        [Fact]
        public void FileSpecsSplitsPattern()
        {
            var f = new FileSpecs("bucket/logs/*.csv");
            Assert.Equal("*.csv", f.PatternText);
            Assert.Equal("", f.FileName);
            Assert.Matches(f.Pattern, "A.CSV");
            Assert.Equal("bucket/logs/", f.FullPath());
            Assert.Equal("logs/", f.FullPathWithoutRoot());
        }

        [Fact]
        public void FileSpecsFileAndFolder()
        {
            var file = new FileSpecs("bucket/a/b.txt");
            Assert.False(file.IsFolder);
            Assert.Equal("b.txt", file.FileName);
            Assert.Equal("a/b.txt", file.FullPathWithoutRoot());
            Assert.Equal("bucket", file.RootFolder);

            var folder = new FileSpecs("bucket/logs/");
            Assert.True(folder.IsFolder);
            Assert.False(folder.CheckForPattern);
            Assert.Equal("logs", folder.FolderName);
        }

        [Theory]
        [InlineData("a/b", "../c", "a/c")]
        [InlineData("a/", "/b", "a/b")]
        [InlineData("a/b", "/", "a/b")]
        [InlineData("", "/", "/")]
        public void CloudPathCombine(string p1, string p2, string expected)
        {
            Assert.Equal(expected, FileSpecs.Combine(p1, p2, true));
        }

        [Theory]
        [InlineData("a/b/c", "a/b")]
        [InlineData("c", "")]
        public void RemoveLastPart(string path, string expected)
        {
            Assert.Equal(expected, FileSpecs.RemoveLastPart(path));
        }

        [Theory]
        [InlineData(@"\.tmp$", "dir/x.tmp", true)]
        [InlineData("^dir", "dir/x.tmp", false)]
        [InlineData(null, "dir/x.tmp", false)]
        public void ExcludeFilterTestsLastPart(string pattern, string name, bool excluded)
        {
            var f = new FileSpecs("bucket/") { ExcludeRegXPattern = pattern };
            Assert.Equal(excluded, f.ExcludeFlagsMatchForName(name));
        }

        [Theory]
        [InlineData(OverwriteAction.Overwrite, false)]
        [InlineData(OverwriteAction.Skip, true)]
        public void OverwriteOfExistingTarget(OverwriteAction action, bool skipped)
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                string target = Path.Combine(dir, "t.txt");
                Assert.False(FileHelper.HandleOverwrite("s.txt", target, false, action, null));
                File.WriteAllText(target, "x");
                Assert.Equal(skipped, FileHelper.HandleOverwrite("s.txt", target, false, action, null));
                Assert.ThrowsAny<Exception>(() =>
                    FileHelper.HandleOverwrite("s.txt", target, false, OverwriteAction.FailIfExists, null));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void LocalCopyWithSkipCopiesToAbsentTarget()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                string source = Path.Combine(dir, "s.txt"), target = Path.Combine(dir, "t.txt");
                File.WriteAllText(source, "x");
                new TelriTor.Common.IO.FileStorageHelper(TelriTor.Common.Cloud.CloudType.File).DownloadCloudStorageToLocal(null,
                    new FileSpecs(source), new FileSpecs(target) { OverwriteAction = OverwriteAction.Skip }, false);
                Assert.Equal("x", File.ReadAllText(target));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void FileInfoTableSkipsItemsWithoutSort()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                foreach (var n in new[] { "a.txt", "b.txt", "c.txt" }) File.WriteAllText(Path.Combine(dir, n), n);
                var list = new DirectoryInfo(dir).GetFiles().Cast<FileSystemInfo>().ToList();
                List<FileSystemInfo> filtered = null;
                var dt = FileHelper.GetFileInfoDataTable(list, new FileSpecs(dir + "/") { SkipItems = 1 }, ref filtered);
                Assert.Equal(2, dt.Rows.Count);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void MultiThreadedActionRunsEveryItem()
        {
            var done = new ConcurrentBag<object>();
            var items = Enumerable.Range(1, 40).Cast<object>().ToList();
            FileHelper.PerformMultiThreadedAction(items, 4, (item, bag) => { done.Add(item); return null; },
                new Dictionary<string, object>(), null, "test", null, null);
            Assert.Equal(40, done.Count);
        }

        [Fact]
        public void MultiThreadedActionRethrowsAfterAll()
        {
            var done = new ConcurrentBag<object>();
            var items = Enumerable.Range(1, 10).Cast<object>().ToList();
            var ex = Assert.Throws<InvalidOperationException>(() => FileHelper.PerformMultiThreadedAction(items, 3,
                (item, bag) =>
                {
                    if ((int)item == 5) throw new InvalidOperationException("five");
                    done.Add(item);
                    return null;
                }, new Dictionary<string, object>(), null, "test", null, null));
            Assert.Equal("five", ex.Message);
            Assert.Equal(9, done.Count);
        }

        [Theory]
        [InlineData(true, "a,b\n1,2\n3,4\n")]
        [InlineData(false, "a,b\n1,2\na,b\n3,4\n")]
        public void TarGzCsvPartsAreJoined(bool hasHeader, string expected)
        {
            var tar = new MemoryStream();
            AddTarEntry(tar, "p1.csv", "a,b\n1,2\n");
            AddTarEntry(tar, "p2.csv", "a,b\n3,4\n");
            tar.Write(new byte[1024], 0, 1024);

            var gz = new MemoryStream();
            using (var z = new GZipStream(gz, CompressionMode.Compress, true))
                z.Write(tar.ToArray(), 0, (int)tar.Length);
            gz.Position = 0;

            var info = new TarParserInfo { IsCsv = true, HasHeader = hasHeader };
            using (var reader = new StreamReader(Tar.GetUncompressedTarGzStream(gz, info)))
                Assert.Equal(expected, reader.ReadToEnd());
        }

        static void AddTarEntry(Stream tar, string name, string content)
        {
            byte[] data = Encoding.ASCII.GetBytes(content);
            var header = new byte[512];
            Encoding.ASCII.GetBytes(name).CopyTo(header, 0);
            Encoding.ASCII.GetBytes(Convert.ToString(data.Length, 8).PadLeft(11, '0')).CopyTo(header, 124);
            header[156] = (byte)'0';
            tar.Write(header, 0, 512);
            tar.Write(data, 0, data.Length);
            int pad = (512 - data.Length % 512) % 512;
            tar.Write(new byte[pad], 0, pad);
        }
    }
}
