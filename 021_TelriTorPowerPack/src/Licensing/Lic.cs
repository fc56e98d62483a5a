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

    /// <summary>
    /// The product's licences, which the Web API destination accepts beside its own types.
    /// </summary>
    public static class EditionCaptions
    {
        public static readonly List<LicenseType> PowerPackEdition = Lic.O.PA;
    }
}
