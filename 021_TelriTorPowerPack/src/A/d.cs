using System;
using System.Collections.Generic;
using TelriTor.Common;
using TelriTor.Common.ConsoleApp;
using TelriTor.PowerPack.Licensing;

// The obfuscated class A.d is in no file; written from its callers (DtsBaseTask): the console echo
// of the task's events, the list of licence types a task or component supports, and the licence
// check, which hands on to LicenseState and through it to LcMgr.
namespace A
{
    internal static class d
    {
        /// <summary>
        /// The licence list a component accepts beside its own types (UpsertComponentBase): the
        /// SSIS PowerPack's product licences, as Lic.O.PA.
        /// </summary>
        internal static readonly List<LicenseType> aat = TelriTor.PowerPack.Common.Lic.O.PA;

        /// <summary>
        /// Echoes a task message on the console.
        /// </summary>
        internal static void aba(string msg)
        {
            ConsoleUtil.WriteLine(msg);
        }

        internal static void aba(string msg, ConsoleColor color)
        {
            ConsoleUtil.WriteLine(msg, color);
        }

        /// <summary>
        /// The licence types a task or component supports: lc1..lc3 (those that name a type),
        /// then the types of licTypes.
        /// </summary>
        internal static List<LicenseType> aba(LicenseType lc1, LicenseType lc2, LicenseType lc3, List<LicenseType> licTypes)
        {
            var ret = new List<LicenseType>();
            foreach (var lc in new[] { lc1, lc2, lc3 })
                if (lc != LicenseType.None && lc != LicenseType.NoLicense && lc != LicenseType.Unknown && !ret.Contains(lc))
                    ret.Add(lc);
            if (licTypes != null)
                foreach (var lc in licTypes)
                    if (!ret.Contains(lc)) ret.Add(lc);
            return ret;
        }

        /// <summary>
        /// Checks the licence for a task (isTask) or component; throws LicenseException with the
        /// check's own message when none is valid.
        /// </summary>
        internal static void aba(object owner, List<LicenseType> supportedLic, LicenseType singleLicTypeToChk, bool freeTaskOrComp, bool isTask, bool forceValidate)
        {
            LicenseState.Check(supportedLic, singleLicTypeToChk, freeTaskOrComp, forceValidate);
        }
    }
}
