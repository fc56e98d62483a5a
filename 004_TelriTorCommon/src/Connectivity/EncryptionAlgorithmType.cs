/*
 * Algorithm choice held in IEncryptionSupport.EncryptionAlgorithm. Notset is 0 and has no
 * Description.
 */
using System.ComponentModel;

namespace TelriTor.Common.Connectivity
{
    public enum EncryptionAlgorithmType
    {
        Notset,
        [Description("AES 256 Bit")]
        ASE256,
        [Description("RSA 1024 Bit")]
        RSA1024,
        [Description("KMS (Key Management Service)")]
        KMS
    }
}
