using System.Collections.Generic;
using TelriTor.Common;

namespace TelriTor.PowerPack.Common
{
    /// <summary>
    /// Written from its caller (in no part): the licence types the tasks accept beside their own.
    /// </summary>
    public static class Globals
    {
        /// <summary>
        /// The SSIS PowerPack's product licences (as ProductConstants.FileTaskLicense).
        /// </summary>
        public static readonly List<LicenseType> rdReg = ProductConstants.FileTaskLicense;
    }
}
