using System.Collections.Generic;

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

        /// <summary>
        /// Whether the component may use the paid features its settings use: true when it uses
        /// none, else whether the licence check passes for the given types.
        /// </summary>
        public static bool CheckLicenseForPaidFeature(object owner, ISupportFeeminum component, LicenseType lc1, LicenseType lc2, LicenseType lc3, LicenseType lc4, bool freeTaskOrComp)
        {
            if (component.GetUsedPaidFeatures().Count == 0)
                return true;
            try
            {
                TelriTor.PowerPack.Licensing.LicenseState.Check(new List<LicenseType> { lc1, lc2, lc3, lc4 }, LicenseType.None, freeTaskOrComp, false);
                return true;
            }
            catch (LicenseException)
            {
                return false;
            }
        }
    }
}
