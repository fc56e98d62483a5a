namespace TelriTor.Common
{
    /// <summary>
    /// How a package variable is written in a placeholder: {{User::Name}}, or the legacy form
    /// &lt;User::Name&gt;.
    /// </summary>
    public static class DtsExpStr
    {
        public const string VarNs = "{{User::";
        public const string LegacyPkgVarNs = "<User::";
    }
}
