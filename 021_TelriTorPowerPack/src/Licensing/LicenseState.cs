using TelriTor.Common;
using TelriTor.Common.Web;
using TelriTor.PowerPack.Common;
using System.Collections.Generic;

namespace TelriTor.PowerPack.Licensing
{
    /// <summary>
    /// Holds licence-check state for the whole process in static fields, so every component
    /// instance shares it.
    /// </summary>
    internal class LicenseState
    {
        private static LcMgr _mgrTrial;

        internal static LcInfo _info;
        private static bool _activated;

        /// <summary>
        /// These lists group licence types so a check can accept the trial only, trial or beta, or
        /// any of the three types.
        /// </summary>
        internal static readonly List<LicenseType> _trial = new List<LicenseType>{LicenseType.Trial};
        internal static readonly List<LicenseType> _trialOrBeta = new List<LicenseType> { LicenseType.Trial, LicenseType.Beta };
        internal static readonly List<LicenseType> _any = new List<LicenseType> { LicenseType.Trial, LicenseType.Beta, LicenseType.Commercial };
        private static Dictionary<LicenseType, LcInfo> _valid = new Dictionary<LicenseType, LcInfo>();

        static bool _licChecked=false;
        /// <summary>
        /// Shared lock object for code that reads or updates this static state.
        /// </summary>
        internal static object lckObj=new object();
        /// <summary>
        /// The manager is created on first access and reused after that.
        /// </summary>
        private static LcMgr _mgr
        {
            get
            {
                if (_mgrTrial == null)
                    _mgrTrial = new LcMgr(ProductCode.PowerPack, LicenseType.Unknown, null);

                return _mgrTrial;
            }
        }
    }
}
