namespace TelriTor.PowerPack.Common
{
    /// <summary>
    /// Names of the column properties the Columns page reads.
    /// </summary>
    public static class CrmPropertyNames
    {
        /// <summary>
        /// Set on a column the user added or whose settings the user locked (the property the
        /// column helpers read as IsManuallyAdded).
        /// </summary>
        public const string ManualMetaAdd = SsisInfo.PropKeys.IsManuallyAdded;
    }
}
