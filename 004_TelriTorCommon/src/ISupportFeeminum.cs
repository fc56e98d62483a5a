using System.Collections.Generic;

namespace TelriTor.Common
{
    /// <summary>
    /// Implemented by a task or component some of whose features need a paid licence: it names
    /// the paid features its settings use and checks the licence for them.
    /// </summary>
    public interface ISupportFeeminum
    {
        List<string> GetUsedPaidFeatures();

        bool CheckLicenseForPaidFeatures();
    }
}
