namespace TelriTor.PowerPack.Task.JsonParserTask
{
    /// <summary>
    /// The words the JSON data mapper's messages use for an array and an object mapping; the
    /// parser page swaps them for the XML parser's words in XML mode.
    /// </summary>
    public static class DataMapperTable_old_DEPRECATED
    {
        public const string ARRAY_INDICATOR = "array";
        public const string OBJECT_INDICATOR = "object";
    }
}
