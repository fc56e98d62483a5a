// GZip compression of the files staged for a Redshift load, written from RedshiftTransferManager's
// calls. COPY ... GZIP reads what it writes.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using TelriTor.Common;

namespace TelriTor.AWS.Redshift
{
    public static class ZipHelper
    {
        /// <summary>
        /// Writes srcFile as targetFolder\{name}.gz, then archives srcFile as the setting says.
        /// </summary>
        public static void CompressFile(string srcFile, string targetFolder, ArchiveSetting archiveSetting, ILogger logger)
        {
            string tgtFile = Path.Combine(targetFolder, Path.GetFileName(srcFile) + ".gz");
            if (logger != null && logger.LogLevel >= LogDetailLevel.Detailed)
                logger.FireInfo("Compressing " + srcFile + " to " + tgtFile);

            using (var input = File.OpenRead(srcFile))
            using (var output = File.Create(tgtFile))
            using (var gz = new GZipStream(output, CompressionMode.Compress))
                input.CopyTo(gz);

            if (archiveSetting != null)
                FileHelper.ArchiveFile(srcFile, archiveSetting);
        }

        /// <summary>
        /// Runs compressAction on each file, at most maxThreads at a time (0 or less: one per
        /// processor). The first failure is rethrown once all have run.
        /// </summary>
        public static void CompressFilesMultiThreaded(IEnumerable<string> files, string targetFolder, int maxThreads,
            ArchiveSetting archiveSetting, Action<string, string, ArchiveSetting, ILogger> compressAction, ILogger logger)
        {
            var options = new ParallelOptions { MaxDegreeOfParallelism = maxThreads > 0 ? maxThreads : Environment.ProcessorCount };
            try
            {
                Parallel.ForEach(files.ToList(), options, f => compressAction(f, targetFolder, archiveSetting, logger));
            }
            catch (AggregateException ex)
            {
                throw ex.InnerExceptions[0];
            }
        }
    }
}
