namespace TelriTor.IO.Compression
{
    /// <summary>
    /// Settings of one compress or extract run (CompressionHelper).
    /// </summary>
    public class CompressionOptions
    {
        public CompressionFormat ArchiveFormat { get; set; }
        public CompressionLevel CompressionLevel { get; set; }
        public CompressionMethod CompressionMethod { get; set; }
        public CompressionHeaderVerificationMode LocalHeaderVerificationMode { get; set; }
        public CompressionEncryptionAlgorithm EncryptionAlgorithm { get; set; }

        /// <summary>
        /// When set, zip entries are encrypted with EncryptionAlgorithm, and extraction uses it.
        /// </summary>
        public string Password { get; set; }
        public string Comment { get; set; }
        public FileOverwriteAction OverwriteAction { get; set; }
        public bool CreateMissingTargetFolder { get; set; }

        /// <summary>
        /// One archive per source file instead of one archive for all.
        /// </summary>
        public bool ProcessIndividual { get; set; }

        /// <summary>
        /// Folder entries are written too, so empty folders survive.
        /// </summary>
        public bool CreateDirectoryEntries { get; set; }

        /// <summary>
        /// Parallel compressors asked for; archives are written one at a time here.
        /// </summary>
        public int CompressorCount { get; set; }
    }
}
