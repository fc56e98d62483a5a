using System.Collections.Generic;

namespace TelriTor.Common
{
    /// <summary>
    /// Groups of licence types that a task or component accepts beside its own types (written
    /// from the callers that name them): the SSIS PowerPack's product licences.
    /// </summary>
    public static class LicenseGroups
    {
        public static readonly List<LicenseType> OfficePack = LcHelper.GetSsisPowerPackLicenseTypesOrdered();
        public static readonly List<LicenseType> DefaultProducts = LcHelper.GetSsisPowerPackLicenseTypesOrdered();
        public static readonly List<LicenseType> CsvProducts = LcHelper.GetSsisPowerPackLicenseTypesOrdered();
        public static readonly List<LicenseType> Primary = LcHelper.GetSsisPowerPackLicenseTypesOrdered();
        public static readonly List<LicenseType> Secondary = LcHelper.GetSsisPowerPackLicenseTypesOrdered();
    }

    /// <summary>
    /// The product's own licences that its components accept beside their own types (written from
    /// the callers that name them).
    /// </summary>
    public static class ProductInfo
    {
        public static readonly List<LicenseType> LicenseOptions = LcHelper.GetSsisPowerPackLicenseTypesOrdered();
    }

    /// <summary>
    /// The licence types of a feature beside a task's own types (written from the callers that
    /// name them): the SSIS PowerPack's product licences.
    /// </summary>
    public static class LicenseFeatures
    {
        public static readonly List<LicenseType> DatabaseSuite = LcHelper.GetSsisPowerPackLicenseTypesOrdered();
    }
}
