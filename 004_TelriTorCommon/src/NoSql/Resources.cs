namespace TelriTor.Common.NoSql
{
    /// <summary>
    /// Messages of the NoSQL editors, by key.
    /// </summary>
    public enum ResourceKey
    {
        SET_VALID_CONN_UI
    }

    public static class Resources
    {
        public static string GetString(ResourceKey key)
        {
            switch (key)
            {
                case ResourceKey.SET_VALID_CONN_UI:
                    return "Please select a valid connection.";
                default:
                    // A key with no text falls back to its own name, so this never returns null.
                    return key.ToString();
            }
        }
    }
}
