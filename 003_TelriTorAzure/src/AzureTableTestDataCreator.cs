/*
 * Declares an internal subclass that keeps all of JsonTestDataCreator's behaviour and adds none.
 */
using TelriTor.Common.NoSql;
using TelriTor.Common.Cloud;
using TelriTor.Azure.Storage;


namespace TelriTor.Azure
{
    internal class AzureTableTestDataCreator : JsonTestDataCreator
    {
    }
}
