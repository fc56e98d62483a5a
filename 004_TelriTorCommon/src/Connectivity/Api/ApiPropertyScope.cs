/*
 * Property scope values: Default (0), EndPoint or Parameter.
 */
using TelriTor.Common.Util;

namespace TelriTor.Common.Connectivity.Api
{
    public enum ApiPropertyScope
    {
        Default,
        EndPoint,
        Parameter
    }
}
