/*
 * Parameter kinds, from Default (0) through RowInput (6).
 */
namespace TelriTor.Common.Connectivity.Api
{
    public enum ApiParameterType
    {
        Default,
        Placeholder,
        Query,
        Body,
        Property,
        Header,
        RowInput
    }
}
