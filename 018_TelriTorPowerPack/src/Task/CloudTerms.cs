/*
 * Holds three editable display labels for cloud type, bucket and file path, with defaults that
 * SetCloudTerms replaces together in one call.
 */
using System;

namespace TelriTor.PowerPack.Task
{
    public class CloudTerms
    {
        public string CloudTypeLabel = "Cloud Type";
        public string CloudBucketLabel = "Bucket Name";
        public string CloudFileLabel = "File Path";

        public CloudTerms()
        { }

        public void SetCloudTerms(string cloudType, string bucket, string file)
        {
            CloudTypeLabel = cloudType;
            CloudBucketLabel = bucket;
            CloudFileLabel = file;
        }
    }
}
