namespace TelriTor.Common.Cloud
{
    /// <summary>
    /// The kind of storage a CloudStorageHelper works on.
    /// </summary>
    public enum CloudType
    {
        File,
        Ftp,
        AWS,
        AzureStorage,
        Google
    }
}
