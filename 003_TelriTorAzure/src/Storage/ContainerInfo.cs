/*
 * Represents a container as a cloud object that uses its name as both bucket and key, has object
 * type "CONT" and is marked as a bucket.
 */
using System;

using TelriTor.Common.Cloud;

namespace TelriTor.Azure.Storage
{


    public sealed class ContainerInfo : CloudObjectBase
    {
        public ContainerInfo(string bucketName, DateTimeOffset? lastmodifiedon) : base(bucketName, bucketName)
        {
            LastModifiedDateUtc = lastmodifiedon;
            ObjectType = "CONT";
            IsBucket = true;
        }
    }


}
