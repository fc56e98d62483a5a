/*
 * Lists the authentication modes: the default mechanism or SCRAM-SHA-1.
 */
namespace TelriTor.MongoDB
{
    public enum MongoAuthMode
    {
        Default,
        ScramSha1
    }
}
