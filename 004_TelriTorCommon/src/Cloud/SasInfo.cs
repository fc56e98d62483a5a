/*
 * Holds the parts of a shared access signature: its start and end dates, policy, signature, key
 * and URL.
 */
namespace TelriTor.Common.Cloud
{
    public class SasInfo
    {
        public string StartDate;
        public string EndDate;
        public string SasPolicy;
        public string Signature;
        public string SasKey;
        public string SasUrl;
    }
}
