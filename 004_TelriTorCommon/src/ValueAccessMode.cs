namespace TelriTor.Common
{
    /// <summary>
    /// Where a setting's value comes from: typed in directly, read from a package variable, or
    /// taken from a connection manager. The parts name each mode in several ways; those names
    /// are aliases of the three modes.
    /// </summary>
    public enum ValueAccessMode
    {
        Direct = 0,
        DirectValue = Direct,
        DirectInput = Direct,
        DirectPath = Direct,
        Simple = Direct,

        Variable = 1,
        FromVariable = Variable,
        PackageVariable = Variable,

        Connection = 2,
        ConnectionString = Connection,
        FileConnection = Connection,
        FromFileConnection = Connection,
        DirectValueFromConnection = Connection,
        UseFile = Connection,
        FileOrUrl = Connection
    }
}
