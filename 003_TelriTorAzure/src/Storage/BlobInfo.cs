/*
 * Presents an Azure blob, held as the base class's InnerObject, as a cloud object. Simple
 * properties read from the Properties snapshot, and snapshot and URI properties read from the live
 * blob. Headers are fetched once over HTTP with a short-lived read-only shared access signature
 * and then cached. HeadersXML and HeadersKeyvalue are built from that cache, and MetadataXML
 * renders the blob's metadata. Each XML string is kept after it is first built. The copy
 * properties report from CopyState, where null means the blob has no copy information.
 */
using System;
using System.Collections.Generic;
using TelriTor.Common.Cloud;
using Microsoft.WindowsAzure.Storage.Blob;
using System.Net;
using Microsoft.WindowsAzure.Storage.Blob.Protocol;
using System.Xml.Linq;

namespace TelriTor.Azure.Storage
{
    public class BlobInfo : CloudObjectBase
    {
        WebHeaderCollection _headers = null;
        /// <summary>
        /// Filled only as a side effect of building HeadersXML; null until then.
        /// </summary>
        IDictionary<string, string> _headersKV = null;
         string _metadataXml = null;
        string _headersXml = null;
        /// <summary>
        /// When set, this overrides Properties.Length; null means Size falls back to the blob's
        /// reported length.
        /// </summary>
        long? _size = null;
        internal CopyState CopyState { get; set; }

        public BlobProperties Properties { get; internal set; }

        public IDictionary<string, string> Metadata { get; internal set; }

        public override string ObjectType
        {
            get
            {
                // An unspecified type gives an empty string; otherwise "Blob" is removed from the
                // enum name, so BlockBlob becomes "Block" and PageBlob becomes "Page".
                if (Properties.BlobType == BlobType.Unspecified)
                    return "";

                return Properties.BlobType.ToString().Replace("Blob", "");
            }
            // The value is derived from Properties, so assignments are discarded.
            set
            {
            }
        }

        public string CacheControl
        {
            get { return Properties.CacheControl; }
        }

        public string StrorageUri
        {
            get { return Blob.StorageUri.ToString(); }
        }

        /// <summary>
        /// Casts InnerObject, so every member that reads Blob throws if the base object holds no
        /// ICloudBlob.
        /// </summary>
        internal ICloudBlob Blob
        {
            get { return (ICloudBlob)this.InnerObject; }
        }

        public string ContentEncoding
        {
            get { return Properties.ContentEncoding; }
        }

        public string ContentLanguage
        {
            get { return Properties.ContentLanguage; }
        }

        public string ContentType
        {
            get { return Properties.ContentType; }
        }

        public string ContentMD5
        {
            get { return Properties.ContentMD5; }
        }

        public string ETag
        {
            get { return Properties.ETag; }
        }

        public override long Size
        {
            // For example, an object constructed with size 500 reports 500 even though its fresh
            // Properties.Length is 0.
            get { return _size ?? Properties.Length; }
            set { _size = value; }
        }

        public string LeaseStatusStr
        {
            get { return LeaseStatus.ToString(); }
        }

        public string LeaseDurationStr
        {
            get { return LeaseDuration.ToString(); }
        }

        internal LeaseStatus LeaseStatus
        {
            get { return Properties.LeaseStatus; }
        }

        LeaseDuration LeaseDuration
        {
            get { return Properties.LeaseDuration; }
        }

        public bool IsSnapshot
        {
            get { return Blob.IsSnapshot; }
        }

        public string SnapshotQualifiedUri
        {
            get { return Blob.SnapshotQualifiedUri.ToString(); }
        }

        public string SnapshotQualifiedStorageUri
        {
            get { return Blob.SnapshotQualifiedStorageUri.ToString(); }
        }

        public DateTimeOffset? SnapshotTime
        {
            get { return Blob.SnapshotTime; }
        }

        public BlobInfo(string bucketName, string key) : base(bucketName, key)
        {
            // Empty Properties and Metadata let the property getters run without a null check
            // before the service has filled them in.
            Properties = new BlobProperties();
            Metadata = new Dictionary<string, string>();
        }

        /// <summary>
        /// The given size is kept and reported by Size.
        /// </summary>
        public BlobInfo(string bucketName, string key, long size, DateTime lastmodifiedon, string blobtype) : base(bucketName, key)
        {
            Properties = new BlobProperties();
            Metadata = new Dictionary<string, string>();
            Size = size;
            // Properties is new here and has no LastModified, so the getter returns this stored
            // base value.
            LastModifiedDateUtc = lastmodifiedon;
        }

        public override DateTimeOffset? LastModifiedDateUtc
        {
            get
            {
                // A date known to the blob properties takes precedence over the value stored in
                // the base class.
                if (Properties.LastModified.HasValue)
                    return Properties.LastModified.Value;

                return base.LastModifiedDateUtc;
            }
        }

        public override ProgressStatus CopyStatus
        {
            get
            {
                if (CopyState == null)
                    return ProgressStatus.None;

                // The storage client's copy status name is passed to the base parser to get the
                // shared ProgressStatus.
                return ParseProgressStatus(CopyState.Status.ToString());
            }
            set { throw new NotImplementedException(); }
        }

        public override long? CopyStateBytesCopied
        {
            get { return CopyState == null ? null : CopyState.BytesCopied; }
            set { throw new NotImplementedException(); }
        }

        public override long? CopyStateTotalBytes
        {
            get { return CopyState == null ? null : CopyState.TotalBytes; }
            set { throw new NotImplementedException(); }
        }

        public override string CopyProgressPctStr
        {
            get
            {
                // With no copy state or unknown byte counts the percentage is an empty string.
                if (CopyState == null) return "";
                if (CopyState.TotalBytes == null || CopyState.BytesCopied == null) return "";
                // A successful copy of zero bytes is reported as "100%" rather than being divided
                // by zero.
                if (CopyState.Status == Microsoft.WindowsAzure.Storage.Blob.CopyStatus.Success && CopyState.TotalBytes == 0) return "100%";

                // For example, 250 copied of 1000 gives 25.0, and N0 formats it as "25" with no
                // percent sign.
                double? rawVal = (CopyState.BytesCopied * 100d) / (double)(CopyState.TotalBytes);
                return rawVal.Value.ToString("N0");
            }
            set { throw new NotImplementedException(); }
        }

        public override object CopyStateObj
        {
            get { return CopyState; }
            set { throw new NotImplementedException(); }
        }

        public WebHeaderCollection Headers
        {
            get
            {
                // Only the first read goes to the network; later reads return the cached
                // collection.
                if (_headers != null)
                    return _headers;

                ICloudBlob iBlob = (ICloudBlob) this.InnerObject;

                // The signature grants read access only and expires five minutes after it is
                // created; it is a query string appended to the blob URI.
                var sas = iBlob.GetSharedAccessSignature(new SharedAccessBlobPolicy
                {
                    SharedAccessExpiryTime = DateTime.UtcNow.AddMinutes(5),
                    Permissions = SharedAccessBlobPermissions.Read
                });

                var uri = new Uri(string.Format("{0}{1}", iBlob.Uri, sas));
                // The request is sent synchronously with the snapshot time, so a snapshot reports
                // its own headers rather than the base blob's.
                var wr = BlobHttpWebRequestFactory.GetProperties(uri, null, iBlob.SnapshotTime, null, null).GetResponse();
                _headers = wr.Headers;

                return _headers;
            }
        }

        public string MetadataXML
        {
            get
            {
                // The cache is tested with IsNullOrEmpty, so an empty result would be rebuilt on
                // every read. A blob with no metadata still yields a non-empty "<MetaData />".
                if (!string.IsNullOrEmpty(_metadataXml))
                    return _metadataXml;

                var iBlob = (ICloudBlob)this.InnerObject;
                // Reads the live blob's metadata, not the Metadata property of this object.
                var metadata = iBlob.Metadata;
                var metadataXml = new XElement("MetaData");

                foreach (var key in metadata.Keys)
                {
                    // Each metadata pair becomes a child element named after its key.
                    metadataXml.Add(new XElement(key, metadata[key]));
                }

                // DisableFormatting gives a single line, for example
                // <MetaData><a>1</a></MetaData>.
                _metadataXml = metadataXml.ToString(SaveOptions.DisableFormatting);
                return _metadataXml;
            }
        }

        public IDictionary<string, string> HeadersKeyvalue
        {
            get {
                // Reading HeadersXML fetches the headers if needed and fills _headersKV before it
                // is returned.
                string dummy = this.HeadersXML;  //just to fill _headersXml value
                return _headersKV;
            }
        }

        public string HeadersXML
        {
            get
            {
                if (!string.IsNullOrEmpty(_headersXml))
                    return _headersXml;

                var headers = this.Headers;
                // Built together with the XML, so the two views of the headers always come from
                // the same response.
                _headersKV = new Dictionary<string, string>();

                var headerXml = new XElement("Headers");
                foreach (string key in headers.Keys)
                {
                    string val = headers[key];
                    headerXml.Add(new XElement(key, val));
                    try {
                        // If an Add fails, for example on a repeated key, the first value is kept
                        // and the XML is still completed.
                        _headersKV.Add(key, val);
                    }
                    catch (Exception ce) { }
                }
                _headersXml = headerXml.ToString(SaveOptions.DisableFormatting);
                return _headersXml;
            }
        }
    }
}
