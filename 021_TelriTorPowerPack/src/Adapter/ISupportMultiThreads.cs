/*
 * Lets a component create its parallel-threads property and report its thread count.
 */
namespace TelriTor.PowerPack.Adapter
{
    public interface ISupportMultiThreads
    {
        void CreateMultiThreadsProp();
        int GetParallelThreads();
    }
}
