namespace TelriTor.PowerPack.Adapter
{
    /// <summary>
    /// Custom property names the SQL-style components share (written from their callers); the
    /// values are SqlDataConsts' names.
    /// </summary>
    public static class ComponentProperties
    {
        public const string Operation = SqlDataConsts.PROP_OPERATION;
    }
}
