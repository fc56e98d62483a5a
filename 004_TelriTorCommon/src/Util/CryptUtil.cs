using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace TelriTor.Common.Util
{
    /// <summary>
    /// Base64, hashing, HMAC, symmetric encryption and key helpers. Text is UTF-8; digests are
    /// Base64 (URL-safe on request) or lower-case hex.
    /// </summary>
    public static class CryptUtil
    {

        /// <summary>
        /// Inverse of Base64Encode(string): the UTF-8 text of a Base64 string.
        /// </summary>
        public static string Base64Decode(string base64)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(base64 ?? string.Empty));
        }

        public static bool IsNullOrEmpty(string value)
        {
            return string.IsNullOrEmpty(value);
        }

        public static int LengthSafe(string value)
        {
            return value == null ? 0 : value.Length;
        }

        /// <summary>
        /// Splits on the whole separator text (which may be longer than one char); null gives no
        /// items.
        /// </summary>
        public static string[] SplitByChar(string value, string separator, StringSplitOptions options)
        {
            if (value == null) return new string[0];
            return value.Split(new[] { separator }, options);
        }

        public static string Base64Encode(string text)
        {
            return Base64Encode(Encoding.UTF8.GetBytes(text ?? string.Empty));
        }

        public static string Base64Encode(byte[] data)
        {
            return Convert.ToBase64String(data);
        }

        public static byte[] ByteArrayFromBase64String(string base64)
        {
            return Convert.FromBase64String(base64);
        }

        /// <summary>
        /// Digest of the text with algo (MD5, SHA1, SHA256, SHA384, SHA512; HMAC-, HS- and dash
        /// forms accepted).
        /// </summary>
        public static string GetHash(string input, string algo, bool hex, bool urlSafe = false)
        {
            using (HashAlgorithm h = CreateHash(algo))
                return Format(h.ComputeHash(Encoding.UTF8.GetBytes(input ?? string.Empty)), hex, urlSafe);
        }

        /// <summary>
        /// HMAC of input keyed by secret. The secret is Base64-decoded unless treatSecretAsNonBase64
        /// is set, it ends in --non-base64 (which is dropped) or it is no valid Base64; with doNotSign
        /// the plain digest of input is returned.
        /// </summary>
        public static string GetHmac(string secret, string input, string algo, bool hex, bool urlSafe = false, bool treatSecretAsNonBase64 = false, bool doNotSign = false)
        {
            const string NonBase64Suffix = "--non-base64";
            if (secret != null && secret.EndsWith(NonBase64Suffix, StringComparison.Ordinal))
            {
                secret = secret.Substring(0, secret.Length - NonBase64Suffix.Length);
                treatSecretAsNonBase64 = true;
            }
            if (doNotSign)
                return GetHash(input, algo, hex, urlSafe);
            byte[] key = null;
            if (!treatSecretAsNonBase64)
                key = TryFromBase64(secret);
            if (key == null)
                key = Encoding.UTF8.GetBytes(secret ?? string.Empty);
            using (HMAC hmac = CreateHmac(algo))
            {
                hmac.Key = key;
                return Format(hmac.ComputeHash(Encoding.UTF8.GetBytes(input ?? string.Empty)), hex, urlSafe);
            }
        }

        /// <summary>
        /// MD5 of the text, as Base64 (the Content-MD5 form) or hex.
        /// </summary>
        public static string CalculateContentMd5(string data, bool base64)
        {
            using (MD5 md5 = MD5.Create())
                return Format(md5.ComputeHash(Encoding.UTF8.GetBytes(data ?? string.Empty)), !base64, false);
        }

        public static string CalculateContentMd5ForFile(string filePath, bool base64)
        {
            using (MD5 md5 = MD5.Create())
            using (FileStream fs = File.OpenRead(filePath))
                return Format(md5.ComputeHash(fs), !base64, false);
        }

        /// <summary>
        /// AES encryption with a key derived from the key text; the random IV leads the Base64
        /// output.
        /// </summary>
        public static string Encrypt(string plainText, string key)
        {
            using (Aes aes = CreateAes(key))
            {
                aes.GenerateIV();
                using (ICryptoTransform t = aes.CreateEncryptor())
                {
                    byte[] data = Encoding.UTF8.GetBytes(plainText ?? string.Empty);
                    byte[] cipher = t.TransformFinalBlock(data, 0, data.Length);
                    return Convert.ToBase64String(aes.IV.Concat(cipher).ToArray());
                }
            }
        }

        public static string Decrypt(string key, string cipherText)
        {
            byte[] all = Convert.FromBase64String(cipherText);
            using (Aes aes = CreateAes(key))
            {
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(all, iv, iv.Length);
                aes.IV = iv;
                using (ICryptoTransform t = aes.CreateDecryptor())
                    return Encoding.UTF8.GetString(t.TransformFinalBlock(all, iv.Length, all.Length - iv.Length));
            }
        }

        /// <summary>
        /// A new AES key of keySize bits, lower-case hex or Base64: random, or derived from the
        /// passphrase as Encrypt derives its key (SHA-256) when one is given.
        /// </summary>
        public static string CreateAESEncryptionKey(string passphrase, int keySize, bool hex)
        {
            byte[] key = new byte[keySize / 8];
            if (string.IsNullOrEmpty(passphrase))
                using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                    rng.GetBytes(key);
            else
                using (SHA256 sha = SHA256.Create())
                    Array.Copy(sha.ComputeHash(Encoding.UTF8.GetBytes(passphrase)), key, Math.Min(32, key.Length));
            return Format(key, hex, false);
        }

        public static X509Certificate2 LoadX509Cert(string filePath, string password, X509KeyStorageFlags flags)
        {
            return new X509Certificate2(filePath, password, flags);
        }

        /// <summary>
        /// An RSA provider holding the given key; a key the default provider refuses is imported
        /// into an exportable machine key set instead.
        /// </summary>
        public static RSACryptoServiceProvider TryImportKey(RSAParameters parameters)
        {
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
            try
            {
                rsa.ImportParameters(parameters);
                return rsa;
            }
            catch (CryptographicException)
            {
                rsa.Dispose();
                rsa = new RSACryptoServiceProvider(new CspParameters { Flags = CspProviderFlags.UseMachineKeyStore });
                rsa.ImportParameters(parameters);
                return rsa;
            }
        }

        static Aes CreateAes(string key)
        {
            Aes aes = Aes.Create();
            using (SHA256 sha = SHA256.Create())
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(key ?? string.Empty));
            return aes;
        }

        static string NormalizeAlgo(string algo)
        {
            string a = (algo ?? string.Empty).ToUpperInvariant().Replace("-", "").Replace("_", "");
            if (a.StartsWith("HMAC")) a = a.Substring(4);
            if (a.StartsWith("HS")) a = "SHA" + a.Substring(2);
            return a == "SHA" ? "SHA1" : a;
        }

        static HashAlgorithm CreateHash(string algo)
        {
            switch (NormalizeAlgo(algo))
            {
                case "MD5": return MD5.Create();
                case "SHA1": return SHA1.Create();
                case "SHA256": return SHA256.Create();
                case "SHA384": return SHA384.Create();
                case "SHA512": return SHA512.Create();
                default: throw new NotSupportedException("Hash algorithm not supported: " + algo);
            }
        }

        static HMAC CreateHmac(string algo)
        {
            switch (NormalizeAlgo(algo))
            {
                case "MD5": return new HMACMD5();
                case "SHA1": return new HMACSHA1();
                case "SHA256": return new HMACSHA256();
                case "SHA384": return new HMACSHA384();
                case "SHA512": return new HMACSHA512();
                default: throw new NotSupportedException("HMAC algorithm not supported: " + algo);
            }
        }

        static string Format(byte[] digest, bool hex, bool urlSafe)
        {
            if (hex)
                return string.Concat(digest.Select(b => b.ToString("x2")));
            string b64 = Convert.ToBase64String(digest);
            return urlSafe ? b64.TrimEnd('=').Replace('+', '-').Replace('/', '_') : b64;
        }

        static byte[] TryFromBase64(string value)
        {
            if (string.IsNullOrEmpty(value)) return null;
            try
            {
                return Convert.FromBase64String(value);
            }
            catch (FormatException)
            {
                return null;
            }
        }
    }
}
