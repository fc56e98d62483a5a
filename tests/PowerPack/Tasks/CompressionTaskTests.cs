using System.IO;
using System.Linq;
using Xunit;
using static TelriTor.Tests.PowerPack.Tasks.TaskHarness;

namespace TelriTor.Tests.PowerPack.Tasks
{
    public class CompressionTaskTests
    {
        /// <summary>
        /// CreateMissingTargetFolder lets targets sit in folders that do not exist yet.
        /// OverwriteAll lets a repeated target be replaced.
        /// </summary>
        static TelriTor.PowerPack.Common.DtsBaseTask NewTask(string action, string source, string target, string recursive = "False", string password = "")
        {
            return Load("TelriTor.PowerPack.Task.CompressionTask.CompressionTask", TaskXml("CompressionTask",
                "Action", action, "SourcePathAccessMode", "DirectValue", "SourcePathValue", source, "Recursive", recursive,
                "TargetPathAccessMode", "DirectValue", "TargetPathValue", target, "ArchiveFormat", "Zip",
                "OverwriteAction", "OverwriteAll", "CreateMissingTargetFolder", "True", "Password", password));
        }

        /// <summary>
        /// Under *.txt, a.txt and b.txt always match and c.csv never does. sub/d.txt matches only
        /// with Recursive.
        /// </summary>
        static string NewSource()
        {
            string dir = NewFolder();
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            File.WriteAllText(Path.Combine(dir, "a.txt"), "alpha");
            File.WriteAllText(Path.Combine(dir, "b.txt"), "beta");
            File.WriteAllText(Path.Combine(dir, "c.csv"), "gamma");
            File.WriteAllText(Path.Combine(dir, "sub", "d.txt"), "delta");
            return dir;
        }

        /// <summary>
        /// The result is a sorted list of relative path=content pairs, for example
        /// "sub/d.txt=delta". dir.Length + 1 skips the separator, so dir must not end with one.
        /// </summary>
        static string[] Tree(string dir) => Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
            .Select(f => f.Substring(dir.Length + 1).Replace('\\', '/') + "=" + File.ReadAllText(f)).OrderBy(f => f).ToArray();

        // Compress the matching files into one archive, then UnCompress it: the same files come back.
        [Theory]
        [InlineData("False", "", "a.txt=alpha,b.txt=beta")]
        [InlineData("True", "", "a.txt=alpha,b.txt=beta,sub/d.txt=delta")]
        [InlineData("False", "S3cret!", "a.txt=alpha,b.txt=beta")]
        public void Execute_BehindLicenceCheck_CompressesAndUncompresses(string recursive, string password, string expected)
        {
            string src = NewSource();
            // The "out" folder does not exist, so this depends on CreateMissingTargetFolder.
            string zip = Path.Combine(NewFolder(), "out", "data.zip");
            string back = NewFolder();

            RunBehindCheck(NewTask("Compress", Path.Combine(src, "*.txt"), zip, recursive, password), "RunAction", null, NewVariables(), new Events());
            RunBehindCheck(NewTask("UnCompress", zip, back, "False", password), "RunAction", null, NewVariables(), new Events());

            Assert.True(File.Exists(zip));
            Assert.Equal(expected, string.Join(",", Tree(back)));
        }

        [Fact]
        public void UnCompress_WrongPassword_Fails()
        {
            string src = NewSource();
            string zip = Path.Combine(NewFolder(), "data.zip");
            RunBehindCheck(NewTask("Compress", Path.Combine(src, "*.txt"), zip, "False", "S3cret!"), "RunAction", null, NewVariables(), new Events());

            // A wrong password must throw rather than produce empty or garbled files.
            Assert.ThrowsAny<System.Exception>(() => RunBehindCheck(NewTask("UnCompress", zip, NewFolder(), "False", "wrong"), "RunAction", null, NewVariables(), new Events()));
        }

        [Fact]
        public void CompressIndividual_WritesOneArchivePerFile()
        {
            string src = NewSource();
            string tgt = NewFolder();

            RunBehindCheck(NewTask("CompressIndividual", Path.Combine(src, "*.txt"), tgt), "RunAction", null, NewVariables(), new Events());

            // Each archive is named after its file plus ".zip". c.csv is left out by the pattern.
            Assert.Equal(new[] { "a.txt.zip", "b.txt.zip" }, Directory.GetFiles(tgt).Select(Path.GetFileName).OrderBy(n => n).ToArray());
        }
    }
}
