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

        /// <summary>
        /// The licence check of a task or component, through LcMgr; a licence found valid is kept
        /// for the process unless forceValidate. A free task or component needs any valid licence
        /// or trial of the product; otherwise one of the types in supportedLic (or the single type
        /// asked for) must be valid. When none is, LcMgr's own LicenseException is thrown.
        /// </summary>
        internal static LcInfo Check(List<LicenseType> supportedLic, LicenseType single, bool freeTaskOrComp, bool forceValidate)
        {
            lock (lckObj)
            {
                var types = new List<LicenseType>();
                if (single != LicenseType.None && single != LicenseType.Unknown)
                    types.Add(single);
                else if (!freeTaskOrComp && supportedLic != null)
                    types.AddRange(supportedLic);
                if (types.Count == 0)
                    types.Add(LicenseType.Unknown);

                LcInfo found;
                if (!forceValidate && _licChecked)
                    foreach (var t in types)
                        if (_valid.TryGetValue(t, out found))
                            return _info = found;

                LicenseException error = null;
                foreach (var t in types)
                {
                    List<LcInfo> list = null;
                    try
                    {
                        _mgr.Check(ref list, forceValidate, false, t, throwExIfNotFound: true);
                    }
                    catch (LicenseException ex)
                    {
                        error = ex;
                        continue;
                    }
                    found = list[0];
                    _valid[t] = found;
                    _licChecked = true;
                    _activated = true;
                    return _info = found;
                }
                throw error;
            }
        }

        /// <summary>
        /// Forgets the licence found, so the next check asks LcMgr again.
        /// </summary>
        internal static void Reset()
        {
            lock (lckObj)
            {
                _valid.Clear();
                _licChecked = false;
                _info = null;
            }
        }
    }
}
