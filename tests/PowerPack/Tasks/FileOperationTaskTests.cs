using System.Data;
using System.IO;
using System.Linq;
using Xunit;
using static TelriTor.Tests.PowerPack.Tasks.TaskHarness;

namespace TelriTor.Tests.PowerPack.Tasks
{
    public class FileOperationTaskTests
    {
        /// <summary>
        /// A folder that does not exist reads as empty, so Names works for every target.
        /// </summary>
        static string[] Names(string dir) => Directory.Exists(dir) ? Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(n => n).ToArray() : new string[0];

        static string NewSource()
        {
            string dir = NewFolder();
            File.WriteAllText(Path.Combine(dir, "a.csv"), "1");
            // The files are 1, 2 and 3 bytes long, so GetFileSize of b.csv is 2.
            File.WriteAllText(Path.Combine(dir, "b.csv"), "22");
            File.WriteAllText(Path.Combine(dir, "c.txt"), "333");
            return dir;
        }

        static TelriTor.PowerPack.Common.DtsBaseTask NewTask(string action, string source, string target, params string[] more)
        {
            // Extra settings are appended as name/value pairs after the common ones.
            return Load("TelriTor.PowerPack.Task.FileOperationTask.FileOperationTask", TaskXml("FileOperationTask",
                new[] { "Action", action, "SourcePathAccessMode", "DirectValue", "SourcePathValue", source,
                    "TargetPathAccessMode", "DirectValue", "TargetPathValue", target, "OverWriteOption", "Overwrite",
                    "CreateMissingTargetFolder", "True", "Encoding", "UTF8WithoutBOM" }.Concat(more).ToArray()));
        }

        [Fact]
        public void Execute_BehindLicenceCheck_CopiesTheMatchingFiles()
        {
            string src = NewSource();
            string tgt = Path.Combine(NewFolder(), "out", "csv");
            // The trailing separator marks a folder target. out/csv does not exist yet and is
            // created.
            var task = NewTask("CopyFile", Path.Combine(src, "*.csv"), tgt + Path.DirectorySeparatorChar);

            RunBehindCheck(task, "DoWork", null, NewVariables(), new Events());

            Assert.Equal(new[] { "a.csv", "b.csv" }, Names(tgt));
            Assert.Equal("22", File.ReadAllText(Path.Combine(tgt, "b.csv")));
            // Copying leaves the source untouched.
            Assert.Equal(new[] { "a.csv", "b.csv", "c.txt" }, Names(src));
        }

        // The actions that change files: what is left in the source and target folders.
        [Theory]
        [InlineData("MoveFile", "*.csv", "TGT", "c.txt", "a.csv,b.csv")]
        [InlineData("DeleteFile", "*.csv", "", "c.txt", "")]
        [InlineData("RenameFile", "c.txt", "SRC/d.txt", "a.csv,b.csv,d.txt", "")]
        [InlineData("CreateNewFile", "hello", "TGT/new.txt", "a.csv,b.csv,c.txt", "new.txt")]
        public void FileActions_ChangeTheFolders(string action, string source, string target, string leftInSource, string inTarget)
        {
            string src = NewSource();
            string tgt = NewFolder();
            // For CreateNewFile the "source" is the content to write, not a path.
            var task = NewTask(action, action == "CreateNewFile" ? source : Path.Combine(src, source),
                target.Replace("SRC", src).Replace("TGT", tgt).Replace('/', Path.DirectorySeparatorChar));

            RunBehindCheck(task, "DoWork", null, NewVariables(), new Events());

            Assert.Equal(leftInSource, string.Join(",", Names(src)));
            Assert.Equal(inTarget, string.Join(",", Names(tgt)));
            if (action == "CreateNewFile") Assert.Equal("hello", File.ReadAllText(Path.Combine(tgt, "new.txt")));
        }

        // The reader actions write what they read into ResultVariable.
        [Theory]
        [InlineData("GetFileCount", "*.csv", 2)]
        [InlineData("GetFileExists", "b.csv", true)]
        [InlineData("GetFileSize", "b.csv", 2L)]
        public void ReaderActions_WriteTheResultVariable(string action, string source, object expected)
        {
            string src = NewSource();
            var task = NewTask(action, Path.Combine(src, source), "", "ResultVariable", "User::Result");
            // The variable is seeded with the expected value's type (bool, long or int) so the
            // task's result is stored as that same type. For example, the size of b.csv is stored
            // as 2L.
            var vars = NewVariables("Result", expected is bool ? (object)false : expected is long ? (object)0L : 0);

            RunBehindCheck(task, "DoWork", null, vars, new Events());

            Assert.Equal(expected, vars["User::Result"].Value);
        }

        [Fact]
        public void GetFileAsADOTable_PutsOneRowPerFileInTheObjectVariable()
        {
            string src = NewSource();
            var task = NewTask("GetFileAsADOTable", Path.Combine(src, "*.csv"), "", "ResultVariable", "User::Files");
            // new object() gives an Object variable that can hold the DataTable.
            var vars = NewVariables("Files", new object());

            RunBehindCheck(task, "DoWork", null, vars, new Events());

            // The table has one row each for a.csv and b.csv.
            Assert.Equal(2, ((DataTable)vars["User::Files"].Value).Rows.Count);
        }
    }
}
