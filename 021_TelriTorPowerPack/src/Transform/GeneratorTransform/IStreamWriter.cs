namespace TelriTor.PowerPack.Transform.GeneratorTransform
{
    /// <summary>
    /// Marks a generator that writes its documents to a file (the file destinations) instead of
    /// an output column. Written from its callers (in no part): GeneratorTransformBase only tests
    /// for it.
    /// </summary>
    public interface IStreamWriter
    {
    }
}
