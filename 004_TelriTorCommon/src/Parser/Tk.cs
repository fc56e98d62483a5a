namespace TelriTor.Common.Parser
{
    /// <summary>
    /// Column names of the mapping table a parser setting is built from (the editor's grid:
    /// Path, Target, Required, Description).
    /// </summary>
    internal static class Tk
    {
        public const string JsonSource_Attrib_Path = "Path";
        public const string JsonSource_Attrib_Target = "Target";
        public const string JsonSource_Attrib_Required = "Required";
        public const string JsonSource_Attrib_DefaultVal = "Description";
    }
}
