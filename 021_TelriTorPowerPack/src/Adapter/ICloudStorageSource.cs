namespace TelriTor.PowerPack.Adapter
{
    /// <summary>
    /// Implemented by the sources that read their files through a cloud storage connection.
    /// </summary>
    public interface ICloudStorageSource
    {
    }
}
