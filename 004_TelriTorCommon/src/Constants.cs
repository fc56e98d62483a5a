namespace TelriTor.Common
{
    /// <summary>
    /// Shared names; RegAppKeyName is the current-user registry key for application settings
    /// (the company key, as CommonUtil.RegistryGetCompanyKeyPath gives it).
    /// </summary>
    public static class Constants
    {
        public const string RegAppKeyName = @"Software\" + ProductConstants.COMPANY_CODE;
    }
}
