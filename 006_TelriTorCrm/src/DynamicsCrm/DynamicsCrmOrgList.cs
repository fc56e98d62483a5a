/*
 * Plain data holder for one organization entry: its friendly name, unique name and organization
 * service URL. Each is a string that stays null until set, with no validation or derived values.
 */
namespace TelriTor.Crm.DynamicsCrm
{
    public class DynamicsCrmOrgList
    {
        private string _friendlyName;
        private string _uniqueName;
        private string _orgServiceUrl;

        public DynamicsCrmOrgList() { }

        public string FriendlyName
        {
            get => _friendlyName;
            set => _friendlyName = value;
        }

        public string UniqueName
        {
            get => _uniqueName;
            set => _uniqueName = value;
        }

        public string OrgServiceUrl
        {
            get => _orgServiceUrl;
            set => _orgServiceUrl = value;
        }
    }
}
