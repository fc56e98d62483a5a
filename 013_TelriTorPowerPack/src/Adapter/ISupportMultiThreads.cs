/*
 * Contract to create a parallel-threads property and read back its thread count.
 */
namespace TelriTor.PowerPack.Adapter
{
    public interface ISupportMultiThreads
    {
        void CreateMultiThreadsProp();
        int GetParallelThreads();
    }
}
