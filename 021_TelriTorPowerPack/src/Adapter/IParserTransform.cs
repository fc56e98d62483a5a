namespace TelriTor.PowerPack.Adapter
{
    /// <summary>
    /// Implemented by the parser transforms: they read each document from an upstream input column
    /// instead of a file, URL or direct value.
    /// </summary>
    public interface IParserTransform
    {
    }
}
