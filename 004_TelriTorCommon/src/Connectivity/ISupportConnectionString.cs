/*
 * Connection string contract. It has a settable string, read-only full and non-default-only views,
 * a file path inherited from ISupportConnectionStringFile, and a factory for a new instance.
 */
namespace TelriTor.Common.Connectivity
{
    public interface ISupportConnectionString:ISupportConnectionStringFile
    {
        ISupportConnectionString GetNewInstance();
        string ConnectionStringNonDefaultsOnly { get; }
        string ConnectionStringNonDefaultsOnlyFull { get; }
        string ConnectionString { get; set; }
        string ConnectionStringFull { get; }
    }
}
