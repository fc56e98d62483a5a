namespace TelriTor.Common
{
    /// <summary>
    /// Products that LcMgr holds licence data for. PowerPack and SsisPowerPack are other names
    /// of SSISPowerPack: LcMgr has product data for the values below only.
    /// </summary>
    public enum ProductCode
    {
        Unknown = 0,
        SSISPowerPack = 1,
        ZappyShell = 2,
        ODBCPowerPack = 3,
        ADONETPowerPack = 4,
        DataGateway = 5,
        SsisPowerPack = SSISPowerPack,
        PowerPack = SSISPowerPack
    }
}
