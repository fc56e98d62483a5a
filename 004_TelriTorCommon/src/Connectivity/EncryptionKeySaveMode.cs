/*
 * Two modes, Direct (0) and File, for saving an encryption key.
 */
namespace TelriTor.Common.Connectivity
{
    public enum EncryptionKeySaveMode
    {
        Direct,
        File
    }
}
