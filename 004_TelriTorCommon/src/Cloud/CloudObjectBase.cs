/*
 * Represents one cloud storage entry (a bucket, folder or file) as a bucket name plus key, along
 * with copy-progress values, size and count totals, and timestamps. Its derived properties build
 * paths and display names from BucketName, Key, IsBucket and IsFolder through FileSpecs helpers,
 * so those fields should be set before the derived values are read. Most of the settable
 * properties are virtual over plain backing fields, which lets subclasses override them.
 * ParseProgressStatus gives subclasses a way to turn a status name back into a ProgressStatus.
 */
using System;

namespace TelriTor.Common.Cloud
{
    public class CloudObjectBase
    {
        private long? m_CopyStateBytesCopied = null;
        public virtual long? CopyStateBytesCopied
        {
            get { return m_CopyStateBytesCopied; }
            set { m_CopyStateBytesCopied = value; }
        }

        private long? m_CopyStateTotalBytes = null;
        public virtual long? CopyStateTotalBytes
        {
            get { return m_CopyStateTotalBytes; }
            set { m_CopyStateTotalBytes = value; }
        }

        private string m_CopyProgressPctStr = null;
        public virtual string CopyProgressPctStr
        {
            get { return m_CopyProgressPctStr; }
            set { m_CopyProgressPctStr = value; }
        }

        private object m_CopyStateObj = null;
        public virtual object CopyStateObj
        {
            get { return m_CopyStateObj; }
            set { m_CopyStateObj = value; }
        }

        private ProgressStatus m_CopyStatus = ProgressStatus.None;
        public virtual ProgressStatus CopyStatus
        {
            get { return m_CopyStatus; }
            set { m_CopyStatus = value; }
        }


        public Uri Uri;

        public string Url
        {
            get
            {
                // Returns an empty string rather than null when no Uri has been assigned.
                if (this.Uri == null) return "";
                return this.Uri.AbsoluteUri;
            }
        }

        public string KeyWithBucket
        {
            get
            {
                // A bucket reports only its name. Every other object joins the bucket and key
                // through FileSpecs.Combine.
                if (this.IsBucket) return this.BucketName;

                return FileSpecs.Combine(this.BucketName, this.Key);

            }
        }

        public string KeyNameOnly
        {
            get
            {

                // Folder keys have their trailing slash trimmed before the last part is taken, so
                // the folder's own name comes back.
                if (this.IsFolder)
                    return FileSpecs.GetLastPart(FileSpecs.TrimEndSlash(this.Key));
                else
                    return FileSpecs.GetLastPart(this.Key);
            }
        }

        private long m_Size = 0;
        public virtual long Size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        private string _ObjectType = null;
        public virtual string ObjectType
        {
            get { return _ObjectType; }
            set { _ObjectType = value; }
        }

        /// <summary>
        /// Integer division truncates at each step. For example, a Size of 1,572,864 gives 1536 KB,
        /// 1 MB and 0 GB.
        /// </summary>
        public long SizeKB => Size / 1024;

        public long SizeMB => SizeKB / 1024;

        public long SizeGB => SizeMB / 1024;

        /// <summary>
        /// Built from FolderOrBktSize, a total that is set from outside, not from Size. Nothing in
        /// this class computes it.
        /// </summary>
        public long FolderOrBktSizeKB => FolderOrBktSize / 1024;

        public long FolderOrBktSizeMB => FolderOrBktSizeKB / 1024;

        public long FolderOrBktSizeGB => FolderOrBktSizeMB / 1024;

        public string Version;
        public string BucketName;
        public string Key;

        /// <summary>
        /// These totals and counts start at zero and are only filled in by callers.
        /// </summary>
        public long FolderOrBktSize = 0;

        public long ObjectCount = 0;
        public long FileCount = 0;
        public long DirCount = 0;
        public long DirCountReal = 0;
        public long DirCountVirtual = 0;

        private DateTimeOffset? m_CreationDateUtc = null;
        public virtual DateTimeOffset? CreationDateUtc
        {
            get
            {
                // When no creation date was set, this falls back to the virtual
                // LastModifiedDateUtc, so an override there is used. If both are unset, the result
                // is null.
                if (m_CreationDateUtc == null)
                    return LastModifiedDateUtc;

                return m_CreationDateUtc;
            }

            set { m_CreationDateUtc = value; }
        }

        private DateTimeOffset? m_LastModifiedDateUtc = null;
        public virtual DateTimeOffset? LastModifiedDateUtc
        {
            get { return m_LastModifiedDateUtc; }
            set { m_LastModifiedDateUtc = value; }
        }

        public bool IsBucket = false;
        public bool IsVirtual = false;

        private bool m_IsFolder = false;
        public bool IsFolder
        {
            get {
                // An explicit flag wins. Otherwise only a zero-size object whose key ends with a
                // slash counts as a folder. For example, Size 0 with "logs/" is a folder, but Size
                // 10 with "logs/" is not.
                if (m_IsFolder) return true;
                else if (this.Size == 0) return FileSpecs.EndsWithSlash(this.Key);
                return false;
            }
            set { m_IsFolder = value; }
        }

        public override string ToString()
        {
            // Returns an empty string when Key is null or empty.
            if (!String.IsNullOrEmpty(Key))
                return Key;
            else
                return "";
        }

        public CloudObjectBase(string bucketname, string key)
        {
            this.Key = key;
            this.BucketName = bucketname;
        }

        public string Path
        {
            get
            {
                // Unlike KeyWithBucket, this always combines bucket and key, even for a bucket.
                return FileSpecs.Combine(this.BucketName, this.Key);
            }
        }


        public string Name
        {
            get
            {
                if (!String.IsNullOrEmpty(this.Key))
                {
                    // A new FileSpecs is built on every read. If Key is empty, even a bucket gets
                    // an empty Name, because that check comes first.
                    var fs = new FileSpecs(this.IsFolder, FileSpecs.Combine(this.BucketName, this.Key), "", null, false);

                    if (this.IsBucket) return this.BucketName;

                    if (this.IsFolder)
                        return fs.FolderName;
                    else
                        return fs.FileName;

                }
                else
                {
                    return "";
                }

            }
        }


        private object m_InnerObject = null;
        public object InnerObject
        {
            get { return m_InnerObject; }
            set { m_InnerObject = value; }
        }

        protected ProgressStatus ParseProgressStatus(string str)
        {
            // Matches are exact and case-sensitive against the enum member names. Any other text,
            // including null, yields None.
            if (str == ProgressStatus.Aborted.ToString())
                return ProgressStatus.Aborted;

            if (str == ProgressStatus.Pending.ToString())
                return ProgressStatus.Pending;

            if (str == ProgressStatus.Success.ToString())
                return ProgressStatus.Success;

            if (str == ProgressStatus.Failed.ToString())
                return ProgressStatus.Failed;


            return ProgressStatus.None;

        }

    }
}
