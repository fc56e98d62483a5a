// Multi-part upload of one S3 object, written from its callers: the Amazon S3 CSV destination
// hands each part of its in-memory output to it. Requests go through the AWSSDK.S3 client of the
// AmazonStorageConnection.
using System.Collections.Generic;
using System.IO;
using Amazon.S3;
using Amazon.S3.Model;
using TelriTor.Common;
using TelriTor.Common.Cloud;
using TelriTor.Common.Connectivity;

namespace TelriTor.AWS.Storage
{
    public class S3MultiPartUploader : ICloudStorageMultiPartUploadSupport
    {
        private readonly ILogger _logger;
        private AmazonS3Client _client;
        private bool _unchunked;
        private string _bucket;
        private string _key;
        private string _uploadId;
        private MemoryStream _head;
        private readonly List<PartETag> _parts = new List<PartETag>();

        public S3MultiPartUploader()
        {
        }

        /// <summary>
        /// Each part sent and the completed upload are logged to the logger (the component).
        /// </summary>
        public S3MultiPartUploader(ILogger logger)
        {
            _logger = logger;
        }

        public void BeginRequest(ICloudStorageConnection conn, FileSpecs tgtSpecs)
        {
            var c = (AmazonStorageConnection)conn;
            if (c.Client == null) c.Connect();
            _client = c.Client;
            // As for single uploads: an S3-compatible server (ServiceUrl set) gets unchunked bodies.
            _unchunked = !string.IsNullOrEmpty(c.ServiceUrl);
            _bucket = tgtSpecs.RootFolder;
            _key = tgtSpecs.FullPathWithoutRoot();
            _parts.Clear();
            // Append: the object's present content goes before the first part (S3 takes an object whole).
            _head = null;
            if (tgtSpecs.Append)
                using (var old = new AmazonStorageHelper().GetReadStream(conn, tgtSpecs, true))
                    if (old != null) old.CopyTo(_head = new MemoryStream());
            _uploadId = _client.InitiateMultipartUpload(new InitiateMultipartUploadRequest { BucketName = _bucket, Key = _key }).UploadId;
        }

        /// <summary>
        /// Sends the whole stream, from its start, as the next part.
        /// </summary>
        public void UploadPartAsStream(Stream stream)
        {
            stream.Position = 0;
            if (_head != null)
            {
                stream.CopyTo(_head);
                stream = _head;
                _head = null;
                stream.Position = 0;
            }
            var resp = _client.UploadPart(new UploadPartRequest
            {
                BucketName = _bucket, Key = _key, UploadId = _uploadId, PartNumber = _parts.Count + 1,
                InputStream = stream, PartSize = stream.Length, UseChunkEncoding = !_unchunked
            });
            _parts.Add(new PartETag(_parts.Count + 1, resp.ETag));
            if (_logger != null) _logger.FireInfo("Uploaded part " + _parts.Count + " (" + stream.Length + " bytes) of " + _bucket + "/" + _key, true);
        }

        public void EndRequest()
        {
            _client.CompleteMultipartUpload(new CompleteMultipartUploadRequest { BucketName = _bucket, Key = _key, UploadId = _uploadId, PartETags = _parts });
            if (_logger != null) _logger.FireInfo("Completed upload of " + _bucket + "/" + _key + " in " + _parts.Count + " part(s)");
            _uploadId = null;
        }

        public void AbortRequest()
        {
            if (_uploadId == null) return;
            _client.AbortMultipartUpload(_bucket, _key, _uploadId);
            _uploadId = null;
        }

        /// <summary>
        /// Forgets a completed or aborted request. The destination also resets the uploader as it
        /// opens each new part's stream; an open request keeps its parts.
        /// </summary>
        public void Reset()
        {
            if (_uploadId != null) return;
            _parts.Clear();
            _bucket = _key = null;
        }
    }
}
