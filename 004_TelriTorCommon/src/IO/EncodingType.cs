namespace TelriTor.Common
{
    /// <summary>
    /// Text encoding of a file. FileHelper.ParseEncoding maps a member by its lowercased name,
    /// so the names are part of the format; the WithoutBOM members write no byte order mark.
    /// </summary>
    public enum EncodingType
    {
        Default,
        ASCII,
        UTF8,
        UTF8WithoutBOM,
        UTF7,
        UTF7WithoutBOM,
        UTF16,
        UTF16WithoutBOM,
        UTF32,
        UTF32WithoutBOM,
        BigEndian,
        BigEndianWithoutBOM,
        /// <summary>
        /// Detect the encoding from the file itself.
        /// </summary>
        AutoDetect,

        // Other names the parts give the same encodings.
        Auto = AutoDetect,
        Utf8 = UTF8
    }
}
