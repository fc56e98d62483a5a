/*
 * Supplies the TestConnectionArgs used to test a connection.
 */
namespace TelriTor.Common.Connectivity
{
    public interface ISupportTestArguments
    {
        TestConnectionArgs GetTestArgs();
    }
}
