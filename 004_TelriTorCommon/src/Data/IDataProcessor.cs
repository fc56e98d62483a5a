/*
 * A single Process method with no arguments and no result.
 */
namespace TelriTor.Common.Data
{
    public interface IDataProcessor
    {
        void Process();
    }
}
