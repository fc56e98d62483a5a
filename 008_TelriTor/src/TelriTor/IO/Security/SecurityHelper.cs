// Key pairs for SFTP key logon, written from its caller (the connection control's "Generate
// Public/Private Key Pair" button, through GeneratePublicPrivateKeysForm). The RSA work is
// BouncyCastle's.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;

namespace TelriTor.IO.Security
{
    public static class SecurityHelper
    {
        /// <summary>
        /// Writes a new RSA key pair: the private key as PEM (encrypted with AES-256-CBC when a
        /// pass phrase is given), the public key in OpenSSH form ("ssh-rsa AAAA... comment") for
        /// the server's authorized_keys.
        /// </summary>
        public static void CreateKey(int keySize, string passPhrase, string privateKeyFile, string publicKeyFile)
        {
            var generator = new RsaKeyPairGenerator();
            generator.Init(new KeyGenerationParameters(new SecureRandom(), keySize));
            AsymmetricCipherKeyPair pair = generator.GenerateKeyPair();

            var text = new StringWriter();
            var pem = new PemWriter(text);
            if (string.IsNullOrEmpty(passPhrase))
                pem.WriteObject(pair.Private);
            else
                pem.WriteObject(pair.Private, "AES-256-CBC", passPhrase.ToCharArray(), new SecureRandom());
            // The IV in DEK-Info is written in upper case, as OpenSSL does; some key readers take
            // no other.
            File.WriteAllText(privateKeyFile, Regex.Replace(text.ToString(), "(?<=DEK-Info: ).*", m => m.Value.ToUpperInvariant()));

            var pub = (RsaKeyParameters)pair.Public;
            byte[] blob = SshField(System.Text.Encoding.ASCII.GetBytes("ssh-rsa"))
                .Concat(SshField(pub.Exponent.ToByteArray()))
                .Concat(SshField(pub.Modulus.ToByteArray())).ToArray();
            File.WriteAllText(publicKeyFile, "ssh-rsa " + Convert.ToBase64String(blob) + " " + Path.GetFileNameWithoutExtension(privateKeyFile) + "\n");
        }

        /// <summary>
        /// SSH wire field: 4-byte big-endian length, then the bytes.
        /// </summary>
        private static byte[] SshField(byte[] data)
        {
            var len = BitConverter.GetBytes(data.Length);
            if (BitConverter.IsLittleEndian) Array.Reverse(len);
            return len.Concat(data).ToArray();
        }
    }
}
