using System.ComponentModel;

namespace TelriTor.Crm.Salesforce
{
    /// <summary>
    /// Which login host is used. Other and Developer take the connection's ServiceUrl.
    /// </summary>
    public enum SalesforceServiceType
    {
        Production = 0,
        Sandbox = 1,
        Developer = 2,
        Other = 3
    }

    public enum SalesforceAuthType
    {
        [Description("User name and password")] UserIdPassword = 0,
        [Description("OAuth (refresh token)")] OAuth = 1,
        [Description("OAuth client credentials")] OAuthClientCreds = 2,
        [Description("OAuth (web login)")] OAuthWeb = 3,
        [Description("JSON Web Token")] JsonWebToken = 4,
        [Description("JSON Web Token (3-legged)")] JsonWebToken3Legged = 5
    }

    public enum SalesforceDataAccessMode
    {
        Table = 0,
        Query = 1
    }

    public enum SalesforceDataWriteMode
    {
        Insert = 0,
        Update = 1,
        Upsert = 2,
        Delete = 3,
        UpdateOrInsert = Upsert
    }

    /// <summary>
    /// How a bulk job runs its batches.
    /// </summary>
    public enum ConcurrencyMode
    {
        Default = 0,
        Parallel = 1,
        Serial = 2
    }

    /// <summary>
    /// The Bulk API a bulk job goes through; the number is the request's BulkApiVersion.
    /// </summary>
    public enum BulkAPiVersion
    {
        V1 = 1,
        V2 = 2
    }
}
