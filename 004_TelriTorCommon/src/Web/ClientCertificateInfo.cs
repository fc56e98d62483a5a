using System;
using System.Globalization;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Serialization;
using TelriTor.Common.Util;

namespace TelriTor.Common.Web
{
    /// <summary>
    /// Provides the client certificate information to make a request.
    /// </summary>
    public class ClientCertificateInfo
    {
        public ClientCertificateInfo()
        {
            StorageType = CertificateStorageType.CurrentUser;
            StoreName = CertificateStoreName.My;
        }

        /// <summary>
        /// Gets / sets whether to ignore any certificate validation errors.
        /// </summary>
        public bool IgnoreValidationErrors { get; set; }

        /// <summary>
        /// Gets / sets whether to use a client certificate or not.
        /// </summary>
        public bool EnableCertificate { get; set; }

        /// <summary>
        /// Gets / sets whether the app is running as a service.
        /// </summary>
        public bool IsServiceAccount { get; set; }

        /// <summary>
        /// Gets / sets the path to certificate file.
        /// </summary>
        public string CertificatePath { get; set; }

        /// <summary>
        /// Gets / sets the password for the certificate file.
        /// </summary>
        public string CertificatePassword { get; set; }

        /// <summary>
        /// Gets / sets the storage type of certificate.
        /// </summary>
        public CertificateStorageType StorageType { get; set; }

        /// <summary>
        /// Gets / sets the thumbprint of certificate from storage.
        /// </summary>
        public string Thumbprint { get; set; }

        /// <summary>
        /// Gets / sets the store name of certificate.
        /// </summary>
        public CertificateStoreName StoreName { get; set; }


        /// <summary>
        /// Maps StoreName onto the framework StoreName enum by member name, with My as the fallback
        /// value. With throwOnNotFound true, an unmatched name never throws and My is returned.
        /// </summary>
        StoreName GetStoreName(bool throwOnNotFound)
        {
            System.Security.Cryptography.X509Certificates.StoreName sn = System.Security.Cryptography.X509Certificates.StoreName.My;

            // Parsing goes by name, so this only succeeds for CertificateStoreName members whose
            // names match a framework StoreName member.
            if (EnumHelper.TryParse(StoreName.ToString(), out sn))
            {
                return sn;
            }
            // Both throws run only when throwOnNotFound is false, so the flag actually permits
            // throwing when it is false.
            if (StoreName == CertificateStoreName.None && !throwOnNotFound)
                throw new Exception("Certificate StoreName cannot be None when using this method (GetStoreName)!");

            if (!throwOnNotFound)
                throw new NotSupportedException("Store Name not supported => " + StoreName.ToString());

            return sn;
        }
        /// <summary>
        /// File-based certificates are shown by their path. Store-based ones are shown as
        /// [storage]/[store]/[thumbprint], e.g. "[CurrentUser]/[My]/[ab12…]".
        /// </summary>
        public string DisplayPath
        {
            get
            {
                if (this.StorageType == CertificateStorageType.PfxFile || this.StorageType == CertificateStorageType.PemFile)
                    return this.CertificatePath;

                return string.Format("[{0}]/[{1}]/[{2}]", this.StorageType, GetStoreName(true), this.Thumbprint);
            }
        }
        /// <summary>
        /// Loads using the configured CertificatePassword.
        /// </summary>
        public X509Certificate2 Load(out string errMsg)
        {
            return Load(out errMsg, this.CertificatePassword);
        }
        /// <summary>
        /// Returns null for a PemFile, when no thumbprint is set, or when the store lookup fails;
        /// only the store lookup fills errMsg. Nothing here catches exceptions from loading a PFX
        /// file.
        /// </summary>
        public X509Certificate2 Load(out string errMsg, string pass, X509KeyStorageFlags fileLoadFlags = X509KeyStorageFlags.DefaultKeySet)
        {
            errMsg = null;
            if (this.StorageType == CertificateStorageType.PfxFile)
            {
                return CryptUtil.LoadX509Cert(this.CertificatePath, pass, fileLoadFlags);
            }
            if (this.StorageType == CertificateStorageType.PemFile)
            {
                return null;
            }

            // For storage types other than LocalMachine and CurrentUser, the location keeps the
            // enum's default value.
            StoreLocation location = new StoreLocation();
            if (this.StorageType == CertificateStorageType.LocalMachine)
                location = StoreLocation.LocalMachine;
            else if (this.StorageType == CertificateStorageType.CurrentUser)
                location = StoreLocation.CurrentUser;


            if (!string.IsNullOrEmpty(this.Thumbprint))
                this.Thumbprint = this.Thumbprint.Replace("\u200e", "");

            // Returns null without an error message when there is no thumbprint to search for.
            if (GetStoreName(true) == 0 || string.IsNullOrEmpty(this.Thumbprint))
                return null;

            X509Store store = new X509Store(GetStoreName(false), location);
            try
            {
                // OpenExistingOnly makes a missing store fail instead of being created, and that
                // failure ends up in errMsg.
                store.Open(OpenFlags.OpenExistingOnly);
                // The false argument means expired or untrusted certificates are also returned. If
                // several match, the first one is used.
                X509Certificate2Collection certificate2 = store.Certificates.Find(X509FindType.FindByThumbprint, this.Thumbprint, false);
                if (certificate2.Count > 0)
                    return certificate2[0];
                else
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                        "Could not find certificate with thumbprint: {0} in CurrentUser or LocalMachine with StoreName.My"
                        , this.Thumbprint));

            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                return null;
            }
            finally
            {
                // Runs on every path, including the early return of a found certificate.
                store.Close();
            }
        }
    }
}
