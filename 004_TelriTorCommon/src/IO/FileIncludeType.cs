namespace TelriTor.Common
{
    /// <summary>
    /// Kind of items a FileSpecs takes in (FileSpecs.FileIncType). No member is used yet.
    /// </summary>
    public enum FileIncludeType
    {
    }
}
