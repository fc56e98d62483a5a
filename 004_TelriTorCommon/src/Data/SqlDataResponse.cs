namespace TelriTor.Common.Data
{
    /// <summary>
    /// Result of a data request (see QueueDataResponse).
    /// </summary>
    public class SqlDataResponse
    {
    }
}
