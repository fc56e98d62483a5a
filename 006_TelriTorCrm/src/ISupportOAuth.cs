namespace TelriTor.Crm
{
    /// <summary>
    /// A connection that can sign in with OAuth client credentials.
    /// </summary>
    public interface ISupportOAuth
    {
        string ClientId { get; set; }
        string ClientSecret { get; set; }
        string TokenUrl { get; set; }
    }
}
