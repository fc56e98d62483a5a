namespace TelriTor.Common
{
    /// <summary>
    /// Syntax shown by the syntax editor (SyntaxEditor.Language).
    /// </summary>
    public enum Language
    {
        None,
        PlainText,
        SQL,
        Json,
        JsScript
    }
}
