/*
 * Holds one switch read by GetPropertyDiff: when true, null string properties are compared as
 * empty strings.
 */
using System.Data.Common;

namespace TelriTor.Common
{
    public class PropertyCompareOptions
    {
        public bool TreatBlankAsNull = true;
    }
}
