namespace TelriTor.Common
{
    /// <summary>
    /// How numbers with a fraction are read. The names match Newtonsoft.Json's FloatParseHandling,
    /// which the JSON readers convert it to by name.
    /// </summary>
    public enum FloatParseHandling
    {
        Double,
        Decimal
    }
}
