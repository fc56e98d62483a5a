using TelriTor.Common.Connectivity;

namespace TelriTor.OAuth
{
    /// <summary>
    /// Test settings for an OAuth connection: when TestUrl is set, the test calls that URL instead
    /// of reading the user profile.
    /// </summary>
    public class TestOAuthConnectionArgs : TestConnectionArgs
    {
        public string TestUrl { get; set; }
    }
}
