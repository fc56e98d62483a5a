namespace TelriTor.Common
{
    /// <summary>
    /// How a user and a system variable placeholder begin ({{User::Name}}, {{System::Name}});
    /// written from its caller (TemplateTransform). The user form is DtsExpStr.VarNs.
    /// </summary>
    public static class VariablePlaceholder
    {
        public const string USER_PLACEHOLDER_PREFIX = DtsExpStr.VarNs;
        public const string SYSTEM_PLACEHOLDER_PREFIX = "{{System::";
    }
}
