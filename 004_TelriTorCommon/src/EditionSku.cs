namespace TelriTor.Common
{
    /// <summary>
    /// Edition SKUs that a licence check may be handed beside its licence types (in no part;
    /// written from its caller, the Reporting Services Task). A SKU that is no licence type name
    /// adds no licence type to the check.
    /// </summary>
    public static class EditionSku
    {
        public const string ALL_2016 = "ALL_2016";
        public const string ALL_2016_AND_2017 = "ALL_2016_AND_2017";
    }
}
