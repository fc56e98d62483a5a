/*
 * Runs a single upload or download between a local file and an Azure blob through the storage
 * client's Begin/End asynchronous calls. The file is wrapped in a ProgressStream that raises an
 * event on every read or write. pstream_ProgressChanged batches those events by
 * ProgressIntervalInBytes, works out a percentage and a rolling speed, and posts
 * TransferProgressChanged through an AsyncOperation, so handlers run on the starting thread's
 * synchronization context. BlobTransferCompletedCallback closes the stream, ends the storage call
 * and posts TransferCompleted with any error. Each instance accepts one start call only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.WindowsAzure.Storage.Blob;
using System.IO;
using System.ComponentModel;
using Microsoft.WindowsAzure.Storage;
using System.Threading;
using TelriTor.Common.Threading;

namespace TelriTor.Azure.Storage
{
    class BlobTransferUtilV2
    {
        /// <summary>
        /// Set by the start methods. CancelAsync dereferences it, so cancelling before a transfer
        /// starts throws NullReferenceException.
        /// </summary>
        ICancellableAsyncResult asyncresult;
        /// <summary>
        /// Set under WorkingLock and never cleared, so a second start on the same instance always
        /// throws.
        /// </summary>
        bool Working;
        /// <summary>
        /// Created at start; it captures the caller's synchronization context, and every progress
        /// and completion event is posted through it.
        /// </summary>
        AsyncOperation asyncOp;

        private string _localFilePath;
        private ICloudBlob _blob;
        private long _totalBytes;

        DateTime _startTime;
        DateTime _endTime;

        /// <summary>
        /// Bytes counted since the last progress report; reset to zero each time a report is made.
        /// </summary>
        long _lastProgressBytes;
        long _bytesTransferred;

        public event AsyncCompletedEventHandler TransferCompleted;
        public event EventHandler<BlobTransferProgressChangedEventArgs> TransferProgressChanged;

        object WorkingLock = new object();

        public ICloudBlob Blob
        {
            get { return _blob; }
        }

        public string LocalFilePath
        {
            get { return _localFilePath; }
        }

        public DateTime StartTime
        {
            get { return _startTime; }
        }

        public DateTime EndTime
        {
            get { return _endTime; }
        }

        public long TotalBytes
        {
            get { return _totalBytes; }
        }

        public TransferTypeEnum TransferType { get; private set; }

        public string SourceFile
        {
            get
            {
                if (TransferType == TransferTypeEnum.Download)
                    return this.Blob.Uri.ToString();
                else
                    return this.LocalFilePath;
            }
        }

        public string TargetFile
        {
            get
            {
                if (TransferType == TransferTypeEnum.Download)
                    return this.LocalFilePath;
                else
                    return this.Blob.Uri.ToString();
            }
        }

        public void UploadBlobAsync(ICloudBlob blob, string localFile, bool async = true)
        {
            _startTime = DateTime.Now;
            lock (WorkingLock)
            {
                // The lock makes the check and the set one step, so two threads cannot both start
                // a transfer.
                if (!Working)
                {
                    Working = true;
                }
                else throw new Exception("BlobTransfer already initiated. Create new BlobTransfer object to initiate a new file transfer.");
            }

            // Opening and closing the file here makes a missing or unreadable file throw
            // synchronously, before the asynchronous upload begins.
            using (FileStream fileStream = new FileStream(localFile, FileMode.Open, FileAccess.Read))
            {}

            this.asyncOp = AsyncOperationManager.CreateOperation(blob);

            TransferType = TransferTypeEnum.Upload;
            _blob = blob;
            _localFilePath = localFile;

            FileInfo fi = new FileInfo(_localFilePath);
            _totalBytes = fi.Length;

            // FileShare.Read lets others read the file during the upload; the stream stays open
            // until the completion callback closes it.
            FileStream fs = new FileStream(_localFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            ProgressStream pstream = new ProgressStream(fs);
            pstream.ProgressChanged += new EventHandler<ProgressChangedEventArgs>(pstream_ProgressChanged);
            // This sets only the total used for progress; the file itself is not changed.
            pstream.SetLength(this._totalBytes);

            // The async state carries the blob and stream to the completion callback.
            asyncresult = _blob.BeginUploadFromStream(pstream, null, GetRequestOptions(), null,
            new AsyncCallback(BlobTransferCompletedCallback),
            new BlobTransferAsyncState(_blob, pstream));

            // In synchronous mode the caller blocks until the storage call signals, but completion
            // is still reported through the posted event.
            if (!async)
                asyncresult.AsyncWaitHandle.WaitOne();
        }

        private int GetThreadCount()
        {
            // For example, MaxThreads of 0 or 200 gives 10, and 64 gives 64.
            if (MaxThreads <= 0 || MaxThreads >= 128)
                return 10;  //Defaults to 10 for uploads/download IO task (Microsoft Says 100 or more if you are downloading from really good datacenter)
            
            return MaxThreads;
        }

        /// <summary>
        /// Read when the request options are built at start, so a change takes effect only before a
        /// transfer begins.
        /// </summary>
        public int MaxThreads = 10;
        public string LastError { get; private set; }
        public long LastProgressBytes { get { return _lastProgressBytes; } }
        /// <summary>
        /// At the default of 0, every chunk that moves bytes is reported.
        /// </summary>
        public long ProgressIntervalInBytes { get; set; }

        public TelriTor.Common.Threading.CancellationToken CancelToken { get; set; }

        public void DownloadBlobAsync(ICloudBlob blob, string localFile, bool async = true)
        {
            _startTime = DateTime.Now;
            lock (WorkingLock)
            {
                if (!Working)
                {
                    Working = true;
                }
                else throw new Exception("BlobTransfer already initiated. Create new BlobTransfer object to initiate a new file transfer.");
            }

            this.asyncOp = AsyncOperationManager.CreateOperation(blob);
            TransferType = TransferTypeEnum.Download;
            _blob = blob;
            _localFilePath = localFile;

            // The service call fills Properties.Length, which sizes the progress total and the
            // percentage.
            _blob.FetchAttributes(); //so we can get blob properties length.
            _totalBytes = blob.Properties.Length;

            // FileMode.Create truncates an existing file at this path.
            FileStream fs = new FileStream(_localFilePath, FileMode.Create, FileAccess.Write, FileShare.Read);
            ProgressStream pstream = new ProgressStream(fs);
            pstream.ProgressChanged += new EventHandler<ProgressChangedEventArgs>(pstream_ProgressChanged);
            // The new file starts empty, so its length would give a total of zero; the blob length
            // replaces it.
            pstream.SetLength(_blob.Properties.Length);

            asyncresult = _blob.BeginDownloadToStream(pstream, null, GetRequestOptions(), null,
                new AsyncCallback(BlobTransferCompletedCallback),
                new BlobTransferAsyncState(_blob, pstream));

            if (!async)
                asyncresult.AsyncWaitHandle.WaitOne();
        }
        
        private BlobRequestOptions GetRequestOptions()
        {
            BlobRequestOptions blobOptions = new BlobRequestOptions();
            int threadCount = GetThreadCount();

            // Sets how many blocks the storage client may transfer in parallel.
            if (threadCount > 0)
                blobOptions.ParallelOperationThreadCount = threadCount;

            return blobOptions;
        }

        //The lock variable we will need while using Monitor.
        private object dummy = new object();


        private void pstream_ProgressChanged(object sender, BlobTransferUtilV2.ProgressChangedEventArgs e)
        {
            if (CancelToken != null)
                CancelToken.ThrowIfSet(); //Check if Cancel Requested
            
            // Reads that return no bytes, such as the end of the stream, add nothing and report
            // nothing.
            if (e.ChinkSize <= 0)
                return;

            Interlocked.Add(ref _lastProgressBytes, e.ChinkSize);

            // Reports are skipped until the interval is reached, except on the final chunk, so
            // 100% is always reported. With a 4 MB interval and 1 MB chunks, every fourth chunk is
            // reported.
            if (_lastProgressBytes < ProgressIntervalInBytes && e.BytesRead < e.TotalLength)
                return;

            lock (dummy)
            {
                this._lastProgressBytes = 0;
            }
            // identify how far along the process is and report back to the user
            BlobTransferUtilV2.BlobTransferProgressChangedEventArgs progArgs = null;

            // For example, 750 of 1000 bytes gives 75.
            int percentdone = (int)(((double)e.BytesRead / (double)e.TotalLength) * 100);
            progArgs = new BlobTransferUtilV2.BlobTransferProgressChangedEventArgs(
                e.BytesRead, e.TotalLength, percentdone, CalculateSpeed(e.BytesRead), null);

            // Post runs the handler on the captured context, which may happen after this method
            // returns.
            this.asyncOp.Post((e2) =>
            {
                OnTaskProgressChanged((BlobTransferUtilV2.BlobTransferProgressChangedEventArgs)e2);
            },
            progArgs);
        }

        /// <summary>
        /// Paired rolling windows of up to 200 timestamps and byte counts, used by CalculateSpeed.
        /// </summary>
        private Queue<long> timeQueue = new Queue<long>(200);
        private Queue<long> bytesQueue = new Queue<long>(200);
        DateTime updateTime = DateTime.Now;





        /// <summary>
        /// A pass-through stream that counts bytes passing through Read and Write and raises
        /// ProgressChanged with the running total, the declared total and the size of that call.
        /// </summary>
        class ProgressStream : Stream
        {
            public ProgressStream(Stream file)
            {
                this.stream = file;
                // The inner stream's length is the starting total; SetLength can replace it later.
                this.totalLength = file.Length;
                this.bytesTransferred = 0;

            }

            private Stream stream;
            private long bytesTransferred;
            private long totalLength;


            public override bool CanRead
            {
                get { return this.stream.CanRead; }
            }

            public override bool CanSeek
            {
                get { return this.stream.CanSeek; }
            }

            public override bool CanWrite
            {
                get { return this.stream.CanWrite; }
            }

            public override void Flush()
            {
                this.stream.Flush();
            }

            public override void Close()
            {
                this.stream.Close();
            }

            public override long Length
            {
                get { return this.stream.Length; }
            }

            public override long Position
            {
                get
                {
                    return this.stream.Position;
                }
                set
                {
                    this.stream.Position = value;
                }
            }

            public override int Read(byte[] buffer, int offset, int count)
            {
                var x = this.stream.Read(buffer, offset, count);
                // The running count is kept apart from Position, so seeks do not change it.
                this.bytesTransferred += x;

                try
                {
                    if (ProgressChanged != null)
                        OnProgressChanged(new ProgressChangedEventArgs(this.bytesTransferred, this.totalLength, x));
                }
                catch (Exception ex)
                {
                    // A handler that throws, including a cancel request, removes all progress
                    // handlers and stops the transfer with its exception.
                    ProgressChanged = null; //Stop progress report from now...
                    throw;
                }
                return x;
            }
            //The event that will be fired whenever new bytes are read or written.
            public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

            protected virtual void OnProgressChanged(ProgressChangedEventArgs e)
            {
                if (ProgressChanged != null) ProgressChanged(this, e);
            }



            public override long Seek(long offset, SeekOrigin origin)
            {
                return this.stream.Seek(offset, origin);
            }

            public override void SetLength(long value)
            {
                // Records the total used for progress only; the inner stream is not resized.
                this.totalLength = value;
            }

            public override void Write(byte[] buffer, int offset, int count)
            {
                this.stream.Write(buffer, offset, count);
                this.bytesTransferred += count;

                try
                {
                    if (ProgressChanged != null)
                        OnProgressChanged(new ProgressChangedEventArgs(this.bytesTransferred, this.totalLength, count));
                }
                catch (Exception ex)
                {
                    // The handlers stay: the storage client retries a failed download write, and
                    // the retry has to meet the cancel request again.
                    throw;
                }
            }

            protected override void Dispose(bool disposing)
            {
                // Disposing this wrapper also disposes the wrapped file stream.
                this.stream.Dispose();
                base.Dispose(disposing);
            }
        }


        public enum TransferTypeEnum { Download = 0, Upload = 1 }

        class BlobTransferAsyncState
        {
            public ICloudBlob Blob;
            public Stream Stream;
            public DateTime Started;
            /// <summary>
            /// Set by CancelAsync and read by the completion callback to mark a storage failure as
            /// cancelled.
            /// </summary>
            public bool Cancelled;

            public BlobTransferAsyncState(ICloudBlob blob, Stream stream)
                : this(blob, stream, DateTime.Now)
            { }

            public BlobTransferAsyncState(ICloudBlob blob, Stream stream, DateTime started)
            {
                Blob = blob;
                Stream = stream;
                Started = started;
                Cancelled = false;
            }
        }

        /// <summary>
        /// BytesRead is the running total after a call, and ChinkSize is the byte count of that one
        /// call.
        /// </summary>
        class ProgressChangedEventArgs : EventArgs
        {
            long bytesRead;
            long totalLength;
            long chunkSize;

            public ProgressChangedEventArgs(long bytesRead, long totalLength, long chunk)
            {
                this.chunkSize = chunk;
                this.bytesRead = bytesRead;
                this.totalLength = totalLength;
            }

            public long ChinkSize
            {
                get { return chunkSize; }
                set { this.chunkSize = value; }
            }

            public long BytesRead
            {
                get { return this.bytesRead; }
                set { this.bytesRead = value; }
            }

            public long TotalLength
            {
                get { return this.totalLength; }
                set { this.totalLength = value; }
            }
        }

        void BlobTransferCompletedCallback(IAsyncResult result)
        {
            BlobTransferAsyncState state = (BlobTransferAsyncState)result.AsyncState;

            ICloudBlob blob = state.Blob;
            ProgressStream stream = (ProgressStream)state.Stream;

            try
            {
                // Closing first releases the file whether or not the End call throws.
                stream.Close();
                // The End call must match the Begin call, so TransferType chooses it; End rethrows
                // any failure of the operation.
                if (TransferType == TransferTypeEnum.Download)
                    blob.EndDownloadToStream(result);
                else if (TransferType == TransferTypeEnum.Upload)
                    blob.EndUploadFromStream(result);

                    // A normal finish is posted with no error and not cancelled.
                    AsyncCompletedEventArgs e =
                        new AsyncCompletedEventArgs(null, false, null);
                    this.asyncOp.PostOperationCompleted((e2) => this.OnTaskCompleted((AsyncCompletedEventArgs)e2), e);
            }
            catch (StorageException ex)
            {
                this.LastError = ex.Message; //if connection is aborted...it falls here (CommunicationException)

                // The storage error reaches TransferCompleted; it counts as cancelled only when a
                // cancel was requested.
                AsyncCompletedEventArgs e =
                    new AsyncCompletedEventArgs(ex, state.Cancelled, null);
                this.asyncOp.PostOperationCompleted((e2) => this.OnTaskCompleted((AsyncCompletedEventArgs)e2), e);
            }
            catch (Exception ex)
            {
                // Any failure that is not a StorageException is posted as cancelled and carries
                // the exception.
                AsyncCompletedEventArgs e =
                    new AsyncCompletedEventArgs(ex, true, null);
                this.asyncOp.PostOperationCompleted((e2) => this.OnTaskCompleted((AsyncCompletedEventArgs)e2), e);
            }
        }

        public void CancelAsync()
        {
            ((BlobTransferAsyncState)asyncresult.AsyncState).Cancelled = true;
            asyncresult.Cancel(); //this will throw exception causing BlobTransferCompletedCallback execution
        }

        public class BlobTransferProgressChangedEventArgs : System.ComponentModel.ProgressChangedEventArgs
        {
            private long m_BytesSent;
            private long m_TotalBytesToSend;
            private double m_Speed;

            public long BytesSent
            {
                get { return m_BytesSent; }
            }
            public long TotalBytesToSend
            {
                get { return m_TotalBytesToSend; }
            }
            public double Speed
            {
                get { return m_Speed; }
            }
            public TimeSpan TimeRemaining
            {
                // For example, 1000 bytes left at 250 bytes per second gives 4 seconds; a speed of
                // 0 is treated as 1 to avoid dividing by zero, and the seconds are truncated to an
                // int.
                get { return new TimeSpan(0, 0, (int)((TotalBytesToSend - m_BytesSent) / (m_Speed == 0 ? 1 : m_Speed))); }
            }

            public BlobTransferProgressChangedEventArgs(long BytesSent, long TotalBytesToSend, int progressPercentage, double Speed, object userState)
                : base(progressPercentage, userState)
            {
                m_BytesSent = BytesSent;
                m_TotalBytesToSend = TotalBytesToSend;
                m_Speed = Speed;
            }
        }

        protected virtual void OnTaskCompleted(AsyncCompletedEventArgs e)
        {
            // Runs through the posted completion, so EndTime is set just before TransferCompleted
            // handlers run.
            this._endTime = DateTime.Now;
            if (TransferCompleted != null)
            TransferCompleted(this, e);
        }

        protected virtual void OnTaskProgressChanged(BlobTransferProgressChangedEventArgs e)
        {
            if (TransferProgressChanged != null)
                TransferProgressChanged(this, e);
        }


        private double CalculateSpeed(long BytesSent)
        {
            double uploadBytesPerSecond = 0;
            // Once the window is full, the oldest sample is dropped before the new one is added.
            if (this.timeQueue.Count >= 200)
            {
                this.timeQueue.Dequeue();
                this.bytesQueue.Dequeue();
            }
            this.timeQueue.Enqueue(System.DateTime.Now.Ticks);
            this.bytesQueue.Enqueue(BytesSent);
            // At least three samples are needed, so the first two reports show a speed of 0.
            // Samples of 0, 500 and 1000 bytes taken at 0, 1 and 2 s give 1000 / 2 = 500 bytes per
            // second.
            if (this.timeQueue.Count > 2)
            {
                this.updateTime = System.DateTime.Now;
                uploadBytesPerSecond = (this.bytesQueue.Max() - this.bytesQueue.Min()) /
                    (System.TimeSpan.FromTicks(this.timeQueue.Max() - this.timeQueue.Min()).TotalSeconds);
            }
            return uploadBytesPerSecond;
        }
    }
}
