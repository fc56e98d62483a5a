using TelriTor.AWS.Storage;
using TelriTor.Common.UI.Controls;

namespace TelriTor.AWS.UI
{
    /// <summary>
    /// Written from its caller (the Amazon Storage connection page): the connection's settings panel
    /// (see ConnectionPropertiesControl). Access key and secret key are required unless the
    /// credentials come from the instance profile.
    /// </summary>
    public class AmazonStorageConnectionControl : ConnectionPropertiesControl
    {
        public bool LoadUI(AmazonStorageConnection connection) => LoadConnection(connection);

        public bool ValidateUI(out string msg)
        {
            var c = (AmazonStorageConnection)Edited;
            bool keys = c.CredentialType != AmazonCredentialType.InstanceProfile;
            msg = keys && string.IsNullOrEmpty(c.AccessKey) ? "Please enter access key." : keys && string.IsNullOrEmpty(c.SecretKey) ? "Please enter secret key." : "";
            return msg == "";
        }
    }
}
