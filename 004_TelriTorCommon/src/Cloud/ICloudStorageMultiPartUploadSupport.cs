/*
 * Contract for multipart upload. Only BeginRequest takes the connection and target specs, so the
 * implementer must keep that target for the later calls.
 */
using System.IO;

namespace TelriTor.Common.Cloud
{
    public interface ICloudStorageMultiPartUploadSupport
    {
        void BeginRequest(Connectivity.ICloudStorageConnection conn, FileSpecs tgtSpecs);
        void EndRequest();
        void UploadPartAsStream(Stream stream);
        void AbortRequest();
        void Reset();
    }
}
