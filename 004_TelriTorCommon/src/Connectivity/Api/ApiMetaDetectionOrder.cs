namespace TelriTor.Common.Connectivity.Api
{
    /// <summary>
    /// The order in which static and dynamic metadata are tried or merged; Default is 0.
    /// </summary>
    public enum ApiMetaDetectionOrder
    {
        Default,
        Static,
        StaticDynamic,
        StaticDynamicVirtual,
        MergeStaticDynamic,
        Dynamic,
        DynamicVirtual,
        Method,
        Smart,
        FirstRow,
        None = Default,
        // Orders before Scan count as static (RestConnection compares with <).
        Scan = Dynamic
    }
}
