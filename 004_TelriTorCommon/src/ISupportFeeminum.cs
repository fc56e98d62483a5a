using System.Collections.Generic;

namespace TelriTor.Common
{
    /// <summary>
    /// A task or component some of whose settings are paid features (written from its
    /// implementers, the HTML Email Task and the HTML Table Source): the features its settings use,
    /// and the licence check for them.
    /// </summary>
    public interface ISupportFeeminum
    {
        List<string> GetUsedPaidFeatures();
        bool CheckLicenseForPaidFeatures();
    }
}
