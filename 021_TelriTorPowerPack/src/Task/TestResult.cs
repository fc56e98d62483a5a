/*
 * Wraps a single untyped result value in a public field.
 */
namespace TelriTor.PowerPack.Task
{
    public class TestResult
    {
        public object Result;

        public TestResult() { }
    }
}
