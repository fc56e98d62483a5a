namespace TelriTor.Common
{
    /// <summary>
    /// How date text is read. The names match Newtonsoft.Json's DateParseHandling, which the
    /// JSON readers convert it to by name.
    /// </summary>
    public enum DateParseHandling
    {
        None,
        DateTime,
        DateTimeOffset
    }
}
