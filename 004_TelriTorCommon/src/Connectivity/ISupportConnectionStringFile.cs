/*
 * Holds the path of a connection string file.
 */
namespace TelriTor.Common.Connectivity
{
    public interface ISupportConnectionStringFile
    {
        string ConnectionStringFile { get; set; }
    }
}
