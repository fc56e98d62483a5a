/*
 * Contract for running a test with given inputs and returning a TestResult.
 */
using System.Threading.Tasks;

namespace TelriTor.PowerPack.Task
{
    public interface ISupportTest
    {
        TestResult Test(TestInputArgs args);
    }
}
