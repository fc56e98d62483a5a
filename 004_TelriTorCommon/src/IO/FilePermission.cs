namespace TelriTor.Common
{
    /// <summary>
    /// Permission given to files a FileOperationManager creates (DefaultPermission). No member is
    /// used yet.
    /// </summary>
    public enum FilePermission
    {
    }
}
