namespace TelriTor.Common
{
    /// <summary>
    /// Compression of a file or stream read or written through FileHelper.
    /// </summary>
    public enum FileCompressionType
    {
        None,
        Zip,
        GZip,
        TarGZip,
        Bzip2,
        /// <summary>
        /// Pick the compression from the file.
        /// </summary>
        Auto,
        /// <summary>
        /// The same as Zip.
        /// </summary>
        ZIP = Zip,
        /// <summary>
        /// The same as GZip.
        /// </summary>
        Gzip = GZip
    }
}
