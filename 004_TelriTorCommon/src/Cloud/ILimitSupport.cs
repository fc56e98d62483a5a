/*
 * Lets a type receive a Limit through SetLimits.
 */
namespace TelriTor.Common.Cloud
{
    public interface ILimitSupport
    {
        void SetLimits(Limit limit);
    }
}
