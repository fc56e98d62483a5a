/*
 * Declares one method through which an implementer reports a feature name.
 */
using System.Data.Common;
using TelriTor.Common.Util;

namespace TelriTor.Common.Log
{
    public interface ISupportCustomFeatureReporting {
        string GetFeatureName();
    }
}
