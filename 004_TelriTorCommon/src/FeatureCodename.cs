namespace TelriTor.Common
{
    /// <summary>
    /// Code names of features that a licence check may be handed beside its licence types (in no
    /// part; written from its caller, the Redshift Cluster Task). A name that is no licence type
    /// adds no licence type to the check.
    /// </summary>
    public static class FeatureCodename
    {
        public const string AdvWithBullet = "AdvWithBullet";
    }
}
