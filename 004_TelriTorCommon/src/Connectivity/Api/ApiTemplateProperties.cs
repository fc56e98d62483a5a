/*
 * Names six credential values, each matching a same-named string property of IRestConnection.
 */
namespace TelriTor.Common.Connectivity.Api
{
    public enum ApiTemplateProperties
    {
        UserName,
        Password,
        ClientId,
        ClientSecret,
        AccessToken,
        RefreshToken
    }
}
