/*
 * Holds retry settings for web calls: mode, attempt limit, wait time and a multiply-wait flag. It
 * also turns two comma-separated strings into lookups of error messages and status codes to retry
 * on. Defaults are 3 retries and a 2000 ms wait.
 */
using System;
using System.Collections.Generic;

namespace TelriTor.Common.Web
{
    public class RetryInfo
    {
        private int _maxRetryCount = 3;
        private int _waitTimeMs = 2000;
        public RetryInfo()
        {

        }
        RetryMode _retryMode;
        public RetryMode RetryMode { get { return _retryMode; } set { _retryMode = value; } }

        public int MaxRetryCount { get { return _maxRetryCount; } set { _maxRetryCount = value; } }

        public int WaitTimeMs { get { return _waitTimeMs; } set { _waitTimeMs = value; } }

        private bool _multiplyWaitTimeForEachAttempt;

        public bool MultiplyWaitTimeForEachAttempt
        {
            get { return _multiplyWaitTimeForEachAttempt; }
            set { _multiplyWaitTimeForEachAttempt = value; }
        }

        private string _statusCodeListToHandle;

        public string StatusCodeListToHandle
        {
            get { return _statusCodeListToHandle; }
            set { _statusCodeListToHandle = value; }
        }

        private string _messageListToHandle;

        public string MessageListToHandle
        {
            get { return _messageListToHandle; }
            set { _messageListToHandle = value; }
        }
        /// <summary>
        /// Splits on commas, drops empty pieces and trims each piece, keeping order and duplicates.
        /// "timeout, reset" gives {"timeout","reset"}. A whitespace-only piece survives the split
        /// and is added as an empty string after trimming.
        /// </summary>
        public List<string> GetRetryForWebExceptionErrMsgList()
        {
            List<string> list = new List<string>();
            if (string.IsNullOrEmpty(MessageListToHandle))
                return list;

            //Split is exception error as per user in UI
            string[] arr = MessageListToHandle.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            foreach (string s in arr)
            {
                list.Add(s.Trim());
            }
            return list;
        }

       /// <summary>
       /// " 500, 503 ,, 500" gives {500, 503}: empty and whitespace-only pieces are skipped and
       /// duplicates collapse. Any piece that is not an integer makes Convert.ToInt32 throw
       /// FormatException.
       /// </summary>
       public HashSet<int> GetRetryForWebExceptionStatusCodeLookup() {
            HashSet<int> set = new HashSet<int>();
            if (string.IsNullOrEmpty(StatusCodeListToHandle))
                return set;

            //Split is exception error as per user in UI
            string[] arr = StatusCodeListToHandle.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            foreach (string s in arr) {
                string temp = s.Trim();
                if(!string.IsNullOrEmpty(temp))
                set.Add(Convert.ToInt32(temp));
            }
            return set;
        }
    }
}
