using System.Collections.Generic;
using TelriTor.Common;
using TelriTor.PowerPack.Licensing;

namespace TelriTor.PowerPack.Common
{
    /// <summary>
    /// The licence check under the names UtilPublic (the editors) calls; hands on to LicenseState.
    /// </summary>
    internal static class LicenseChecker
    {
        internal static LcInfo _lcInfo => LicenseState._info;

        internal static void LC_ChkFail(List<LicenseType> licTypes, LicenseType singleLicTypeToChk, object owner, bool freeTaskOrComp)
        {
            LicenseState.Check(licTypes, singleLicTypeToChk, freeTaskOrComp, false);
        }

        internal static void LC_RESET()
        {
            LicenseState.Reset();
        }
    }
}
