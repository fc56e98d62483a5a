using System;

namespace TelriTor.Common.Data
{
    /// <summary>
    /// A date value to convert with Mode and the formats for each mode (see
    /// DataHelper.ConvertDateTimeToString). An empty format uses the default pattern.
    /// </summary>
    public class DateTimeConversionArg
    {
        public object Input { get; set; }
        public DateTimeConversionMode Mode { get; set; }
        public string UtcFormat { get; set; }
        public string LocalFormat { get; set; }
        public string ISOFormat { get; set; }
    }

    /// <summary>
    /// Kind of driver a connection string is for (see DataHelper.GuessDriverTypeFromConnStr).
    /// </summary>
    public enum DriverType
    {
        NotSet,
        ADONET_MSSQL,
        ODBC,
        OLEDB
    }

    /// <summary>
    /// One registered ADO.NET provider (see DataHelper.GetAdoNetProviders).
    /// </summary>
    public class ADONetProviderInfo
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string InvariantName { get; set; }
        public string AssemblyQualifiedName { get; set; }
    }
}
