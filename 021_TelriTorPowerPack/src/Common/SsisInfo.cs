using TelriTor.Common.Data;

namespace TelriTor.PowerPack.Common
{
    /// <summary>
    /// Names of the custom properties SsisHelper keeps on columns and components.
    /// </summary>
    public static class ConfigKeys
    {
        /// <summary>
        /// Marks a column the user added by hand (not found in the source's metadata).
        /// </summary>
        public const string CmpPropManuallyAdded = ColumnInfoBaseGeneric.PROP_COL_MANUALLYADDED;
    }

    public static class SsisInfo
    {
        /// <summary>
        /// Name of the component SsisHelper creates to read a component's default properties.
        /// </summary>
        public const string ComponentMetaDataName = "TemplateInstance";

        public static class PropKeys
        {
            public const string IsManuallyAdded = ConfigKeys.CmpPropManuallyAdded;
        }
    }

    public static class ConnMgrSsisInfo
    {
        public static class PropKeys
        {
            /// <summary>
            /// Custom property that holds the class ID of the component a template stands for.
            /// </summary>
            public const string FunctionInfoBag = "FunctionInfoBag";
        }
    }
}
