namespace TelriTor.PowerPack.Common
{
    /// <summary>
    /// Written from its callers (in no part): the name and version of this assembly, which the
    /// Redshift tasks give their base and their log entries.
    /// </summary>
    public static class AssemblyInfo
    {
        public static readonly string BaseName = typeof(AssemblyInfo).Assembly.GetName().Name;
        public static readonly string InformationalVersion = typeof(AssemblyInfo).Assembly.GetName().Version.ToString();
    }
}
