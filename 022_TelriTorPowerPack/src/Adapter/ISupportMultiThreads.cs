/*
 * Creates a multi-threads property and returns a parallel thread count.
 */
namespace TelriTor.PowerPack.Adapter
{
    public interface ISupportMultiThreads
    {
        void CreateMultiThreadsProp();
        int GetParallelThreads();
    }
}
