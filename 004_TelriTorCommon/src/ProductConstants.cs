using System.Collections.Generic;

namespace TelriTor.Common
{
    /// <summary>
    /// Names shared by the products.
    /// </summary>
    public static class ProductConstants
    {
        /// <summary>
        /// The company's name in registry keys and folders (the same as LcMgr.COMPANY).
        /// </summary>
        public const string COMPANY_CODE = LcMgr.COMPANY;

        /// <summary>
        /// The product licences that cover the file tasks beside their own types: the SSIS
        /// PowerPack's.
        /// </summary>
        public static readonly List<LicenseType> FileTaskLicense = LcHelper.GetSsisPowerPackLicenseTypesOrdered();
    }
}
