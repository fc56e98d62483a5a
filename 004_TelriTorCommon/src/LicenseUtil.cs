namespace TelriTor.Common
{
    /// <summary>
    /// Helpers around the licensing library's licence object.
    /// </summary>
    public static class LicenseUtil
    {
        /// <summary>
        /// The message of the error that the licence's current status records, else the status.
        /// </summary>
        public static string GetLicenseExceptionMessage(BWCryptoLicense license)
        {
            System.Exception ex = license.GetLicenseException(license.LicenseStatus);
            return ex != null ? ex.Message : license.LicenseStatus.ToString();
        }
    }
}
