/*
 * Bundles the details of one pipeline error: the exception, error code, column name and lineage
 * ID, the buffer and error output ID, the raw data, and a count of error rows buffered. Every
 * member is a plain settable field or property with no checks, so callers fill in only what they
 * need.
 */
using Microsoft.SqlServer.Dts.Pipeline;

namespace TelriTor.PowerPack.Common
{
    public class SsisErrorInfo
    {
        private System.Exception _exception;

        public System.Exception Exception { get { return _exception; } set { _exception = value; } }

        private int _errorCode;

        public int ErrorCode { get { return _errorCode; } set { _errorCode = value; } }

        private string _columnName;

        public string ColumnName { get { return _columnName; } set { _columnName = value; } }

        private int _columnLineageId = 0;

        public int ColumnLineageId { get { return _columnLineageId; } set { _columnLineageId = value; } }


        private bool _syncErrorOut;

        public bool SyncErrorOut { get { return _syncErrorOut; } set { _syncErrorOut = value; } }

        private PipelineBuffer _buffer;

        public PipelineBuffer Buffer { get { return _buffer; } set { _buffer = value; } }

        private int _errorOutputID;

        public int ErrorOutputID { get { return _errorOutputID; } set { _errorOutputID = value; } }

        private string _errorRawData;

        public string ErrorRawData { get { return _errorRawData; } set { _errorRawData = value; } }

        public int ErrorBufferRowCnt = 0;


        /// <summary>
        /// DelayRedirect starts true, so a caller that wants it off has to set it to false.
        /// </summary>
        public bool DelayRedirect = true; //Default True

        public SsisErrorInfo()
        {

        }

        /// <summary>
        /// Reset zeroes only ErrorBufferRowCnt; the exception, buffer, column and every other value
        /// keep what was last assigned, so reusing the object for another error carries them over
        /// unless they are overwritten.
        /// </summary>
        public void Reset()
        {
            ErrorBufferRowCnt = 0;
        }
    }
}
