/*
 * Lets a component create a thread-count property and report its parallel threads.
 */
namespace TelriTor.PowerPack.Adapter
{
    public interface ISupportMultiThreads
    {
        void CreateMultiThreadsProp();
        int GetParallelThreads();
    }
}
