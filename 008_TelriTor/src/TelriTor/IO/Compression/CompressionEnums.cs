namespace TelriTor.IO.Compression
{
    /// <summary>
    /// Archive format. Zip and Tar hold many files; GZip holds one file.
    /// </summary>
    public enum CompressionFormat
    {
        Zip,
        GZip,
        Tar
    }

    /// <summary>
    /// How hard the data is packed.
    /// </summary>
    public enum CompressionLevel
    {
        Maximum,
        Ultra
    }

    /// <summary>
    /// Which zip local header fields are checked when extracting (see ExtensionMethods).
    /// </summary>
    public enum CompressionHeaderVerificationMode
    {
        Default,
        None,
        Crc,
        CompressedLength,
        UncompressedLength,
        All
    }

    /// <summary>
    /// Encryption of zip entries when a password is set: WinZip AES with a 128-bit or 256-bit key.
    /// </summary>
    public enum CompressionEncryptionAlgorithm
    {
        WinZipAes,
        WinZipAES256
    }

    /// <summary>
    /// How zip entries are packed; no value of it is named anywhere.
    /// </summary>
    public enum CompressionMethod
    {
    }
}
