namespace TelriTor.Common
{
    /// <summary>
    /// Edition names that LcMgr gives a licence from its type name; each is its product's code.
    /// </summary>
    public static class ShellConstants
    {
        public const string SSIS_POWERPACK_EDITION_NAME = nameof(ProductCode.SSISPowerPack);
        public const string ZAPPYSHELL_EDITION_NAME = nameof(ProductCode.ZappyShell);
        public const string ODBC_POWERPACK_EDITION_NAME = nameof(ProductCode.ODBCPowerPack);
        public const string ADONET_POWERPACK_EDITION_NAME = nameof(ProductCode.ADONETPowerPack);
        public const string DATAGATEWAY_EDITION_NAME = nameof(ProductCode.DataGateway);
    }
}
