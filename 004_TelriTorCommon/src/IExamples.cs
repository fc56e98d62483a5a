namespace TelriTor.Common
{
    /// <summary>
    /// Marks a class that supplies examples (a GetExamples method returning ExampleInfo items).
    /// </summary>
    public interface IExamples
    {
    }
}
