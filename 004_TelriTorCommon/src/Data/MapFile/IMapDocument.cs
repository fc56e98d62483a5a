namespace TelriTor.Common.Data.MapFile
{
    /// <summary>
    /// A document that a map writes (see JsonMapDocument).
    /// </summary>
    public interface IMapDocument
    {
    }

    /// <summary>
    /// Per column override of a bool output setting.
    /// </summary>
    public enum BoolType
    {
    }
}
