/*
 * Encryption settings: an on/off flag, the algorithm and a key file path.
 */
namespace TelriTor.Common.Connectivity
{
    public interface IEncryptionSupport
    {
        bool Encrypt { get; set; }
        EncryptionAlgorithmType EncryptionAlgorithm { get; set; }
        string EncryptionKeyFile { get; set; }
    }
}
