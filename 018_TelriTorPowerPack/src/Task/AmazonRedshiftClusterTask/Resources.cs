namespace TelriTor.PowerPack.Task.AmazonRedshiftClusterTask
{
    /// <summary>
    /// The texts of the Redshift Cluster Task's editor page (in no part; written from the page):
    /// its name, its tab names and its validation messages.
    /// </summary>
    static class Resources
    {
        public const string TaskName = "Amazon Redshift Cluster Task";
        public const string TabCreate = "Create Cluster";
        public const string TabDelete = "Delete Cluster";
        public const string TabDescribe = "Fetch Attribute";
        public const string ErrConnRequired = "Please select a connection";
        public const string ErrConnInvalidType = "The connection must be an Amazon connection with ServiceType Redshift";
        public const string ErrTxtPasswordRequired = "Master password is required";
        public const string ErrTxtPasswordNoMatch = "The two passwords do not match";
        public const string ErrTxtSnapshotForCreateIdRequired = "Snapshot identifier is required";
    }
}
