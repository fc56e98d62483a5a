/*
 * Tests a connection with arguments, connects and returns an untyped object, or disconnects.
 */
namespace TelriTor.Common.Connectivity
{
    public interface ISupportConnect
    {
        TestConnectionResult TestConnection(TestConnectionArgs args);
        object Connect();
        void Disconnect();
    }
}
