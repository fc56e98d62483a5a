namespace TelriTor.Common
{
    /// <summary>
    /// One example shown in an examples list; ExampleInfo holds the data.
    /// </summary>
    public interface IExampleInfo
    {
    }
}
