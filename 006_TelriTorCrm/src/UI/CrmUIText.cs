namespace TelriTor.Common
{
    /// <summary>
    /// Help-link ids the CRM editors open through ProcessHelper.OpenZappyLink.
    /// </summary>
    public static class ZappyLinks
    {
        public const string Provider_CrmSdkNotInstalled = "crm-sdk-not-installed";
        public const string Crm_RdAccess = "crm-rd-access";
    }

    /// <summary>
    /// Messages the CRM editors show.
    /// </summary>
    public static class InfoMessages
    {
        public const string InstalSdkMsg = "Could not read the organization list from the discovery service. The Microsoft Dynamics CRM SDK may not be installed on this machine. Do you want to open the help page?";
    }
}
