namespace TelriTor.Common.UI.Controls
{
    public partial class ProductUpdater
    {
        /// <summary>
        /// The company key under HKEY_CURRENT_USER, and the prefix a product name is appended to
        /// for its key: the paths CommonUtil reads and writes.
        /// </summary>
        private static readonly string HKCU_KEY_PATH_COMPANY = CommonUtil.RegistryGetCompanyKeyPath();
        private static readonly string HKCU_KEY_PATH_PRODUCT = CommonUtil.RegistryGetCompanyKeyPath() + @"\";
    }
}
