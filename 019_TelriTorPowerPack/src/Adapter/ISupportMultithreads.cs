/*
 * Contract to create a threads property and read the parallel thread count.
 */
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;

namespace TelriTor.PowerPack.Adapter
{
    public interface ISupportMultiThreads
    {
        void CreateMultiThreadsProp();
        int GetParallelThreads();
    }
}
