/*
 * Its only member, HS256, is 0 and therefore also the default value.
 */
namespace TelriTor.Common.Connectivity
{
    public enum JwtAlgoType
    {
        HS256
    }
}
