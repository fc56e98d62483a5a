using System.Collections.Generic;
using TelriTor.Common;

namespace TelriTor.PowerPack.Common
{
    /// <summary>
    /// Licence lists a component accepts beside its own types (written from the callers that name
    /// them): the SSIS PowerPack's product licences.
    /// </summary>
    public static class Lic
    {
        public static class O
        {
            public static readonly List<LicenseType> PA = LcHelper.GetSsisPowerPackLicenseTypesOrdered();
        }
    }
}
