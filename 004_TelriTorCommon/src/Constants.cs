namespace TelriTor.Common
{
    /// <summary>
    /// Shared names; RegAppKeyName is the current-user registry key for application settings
    /// (the company key, as CommonUtil.RegistryGetCompanyKeyPath gives it).
    /// </summary>
    public static class Constants
    {
        // Product name the tasks pass to their base as class name.
        public const string ProductTitle = "SSIS PowerPack";
        // Namespace of the product's editors, the prefix of a page's help name.
        public const string TELRITOR_NAMESPACE = "TelriTor.PowerPack";
        public const string RegAppKeyName = @"Software\" + ProductConstants.COMPANY_CODE;
        // Path separator of nested document fields (e.g. "address.city").
        public const string COSMOS_DB_PATH_SPLIT_BY = ".";
        // Separators of "key=value;key=value" lists.
        public const string SEMI_COLUMN = ";";
        public const string FIELD_COLLECTION_SEP = "=";
        // Error when a task's connection manager gives no connection of the kind it needs.
        public const string CantReadConnInfo = "Could not read the connection: the connection manager is missing or of another type.";
    }
}
