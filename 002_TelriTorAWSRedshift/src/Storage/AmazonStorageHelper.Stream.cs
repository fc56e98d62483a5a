// Streams over S3 objects, written from their callers: the S3 file sources read and the S3 CSV
// destination writes through the connection's stream access (IStreamConnection).
using System.IO;
using Amazon.S3;
using TelriTor.Common;
using TelriTor.Common.Connectivity;

namespace TelriTor.AWS.Storage
{
    public partial class AmazonStorageHelper
    {
        /// <summary>
        /// An open stream over the object's content; with safe a missing object gives null.
        /// </summary>
        public Stream GetReadStream(ICloudStorageConnection srcAcct, FileSpecs srcSpecs, bool safe)
        {
            try
            {
                return GetClient(srcAcct).GetObject(srcSpecs.RootFolder, srcSpecs.FullPathWithoutRoot()).ResponseStream;
            }
            catch (AmazonS3Exception ex) when (safe && IsNotFound(ex))
            {
                return null;
            }
        }

        /// <summary>
        /// A stream into a temporary file that is put as the object when the stream closes (S3
        /// takes an object whole).
        /// </summary>
        public Stream GetWriteStream(ICloudStorageConnection conn, FileSpecs fileSpecs)
        {
            if (fileSpecs.Append) throw new System.NotSupportedException("Amazon S3 cannot append to an existing file.");
            var req = CreatePutRequest(conn, fileSpecs.RootFolder, fileSpecs.FullPathWithoutRoot());
            return new PutOnCloseStream(GetClient(conn), req);
        }

        private class PutOnCloseStream : FileStream
        {
            private readonly AmazonS3Client _client;
            private readonly Amazon.S3.Model.PutObjectRequest _request;
            private bool _put;

            public PutOnCloseStream(AmazonS3Client client, Amazon.S3.Model.PutObjectRequest request)
                : base(Path.GetTempFileName(), FileMode.Create, FileAccess.ReadWrite, FileShare.None, 4096, FileOptions.DeleteOnClose)
            {
                _client = client;
                _request = request;
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing && !_put)
                {
                    _put = true;
                    Flush();
                    Position = 0;
                    _request.InputStream = this;
                    _request.AutoCloseStream = false;
                    _client.PutObject(_request);
                }
                base.Dispose(disposing);
            }
        }
    }
}
