/*
 * Describes per-edition usage caps and enforces them by throwing. The abstract Limit constructor
 * sets the defaults first, then a derived constructor such as FreeLimit's overwrites them through
 * the protected setters, so derived values win. Callers pass a current measure to the Check
 * methods, which throw SizeLimitException or CountLimitException, both LimitException, carrying a
 * cap; a cap of zero or less switches its check off. GetMaxThreads clamps a requested thread count
 * to the cap.
 */
using System;
using System.Collections.Generic;
 

namespace TelriTor.Common
{
 
    public class FreeLimit : Limit
    {
        public FreeLimit() : base("Free")
        {
            MaxThreads = 1;
            MaxSize = 5 * 1024 * 1024; //5MB
            MaxFiles = 10;              //10 Files limit
            // Must follow the two lines above, since it multiplies their values: 5,242,880 × 10 =
            // 52,428,800; long times int gives long, so there is no int overflow.
            MaxSizeAllFiles = MaxSize * MaxFiles; //50MB
            MaxRecords = 10000; //10K records limit
        }
    }

    public class TrialLimit : Limit
    {
        /// <summary>
        /// Keeps every default from the Limit constructor; only the edition text becomes Trial
        /// Edition.
        /// </summary>
        public TrialLimit() : base("Trial")
        {
          
        }
    }

    public abstract class Limit
    {
        public string EditionType = "Free";

        private int _maxRecords;
        private int _maxFiles;
        private long _maxSize;
        private int _maxThreads;
        private long _maxSizeAllFiles;

        /// <summary>
        /// Each instance gets its own list, preset to the local host name and the IPv4 and IPv6
        /// loopback addresses.
        /// </summary>
        public List<string> AllowedHost = new List<string>() { "localhost", "127.0.0.1", "::1" };

        protected Limit(string limitType)
        {
            _limitType = limitType; //Very first

            // For example, "Free" gives "Free Edition", the text the exception messages show.
            EditionType = limitType + " Edition";
            MaxThreads = 1; //1 Connection
            MaxSize = 100 * 1024 * 1024; //100MB
            // Reads MaxSize, so it must stay after that line: 104,857,600 × 10 = 1,048,576,000
            // bytes.
            MaxSizeAllFiles = MaxSize * 10; // 100 X 10 = 1GB
            MaxFiles = 500; //500 Files
            MaxRecords = 1000000; //Million records limit
        }

        public int MaxRecords
        {
            get { return _maxRecords; }
            protected set { _maxRecords = value; }
        }

        public int MaxFiles
        {
            get { return _maxFiles; }
            protected set { _maxFiles = value; }
        }

        public long MaxSize
        {
            get { return _maxSize; }
            protected set { _maxSize = value; }
        }

        public int MaxThreads
        {
            get { return _maxThreads; }
            protected set { _maxThreads = value; }
        }

        public long MaxSizeAllFiles
        {
            get { return _maxSizeAllFiles; }
            protected set { _maxSizeAllFiles = value; }
        }

        /// <summary>
        /// Throws once bytes reaches the cap, not only past it: with Free's 5,242,880, a value of
        /// 5,242,880 throws and 5,242,879 passes.
        /// </summary>
        public void CheckMaxSizeLimit(long bytes)
        {
            if (MaxSize > 0 && bytes >= MaxSize)
            {
                throw new SizeLimitException(String.Format("{0} limit exceeds > [{1}]. Configured limit is {0} [{2}]. Upgrade to <a href='https://www.vendor.example/products/odbc-powerpack/odbc-powerpack-sql-driver-editions-comparison.php?edition=upgrade&currentlicense={3}' class='ParameterToReplace' preserveparameter='edition;currentlicense'>higher plan</a> to remove limits.",
                    FileHelper.ToSizeMB(MaxSize), FileHelper.ToSizeMB(bytes), EditionType, _limitType), MaxSize);
            }
        }

        public void CheckMaxFileCountLimit(long count)
        {
            // Strictly greater, unlike the other checks: with MaxFiles 10, a count of 10 passes
            // and 11 throws.
            if (MaxFiles > 0 && count > MaxFiles)
            {
                throw new CountLimitException(String.Format(
                    "File Count limit exceeds {0}. This is a {1}. Upgrade to  <a href='https://www.vendor.example/products/odbc-powerpack/odbc-powerpack-sql-driver-editions-comparison.php?edition=upgrade&currentlicense={2}' class='ParameterToReplace' preserveparameter='edition;currentlicense'>higher plan</a> to remove limits.", MaxFiles,
                    EditionType,_limitType), MaxFiles);
            }
        }

        public void CheckMaxDataSizeLimit(long count)
        {
            // Compares against MaxSizeAllFiles and throws when the total reaches it.
            if (MaxSizeAllFiles > 0 && count >= MaxSizeAllFiles)
            {
                throw new SizeLimitException(String.Format(
                    "Total Data size (sum of all files) limit reached {0}. This is a {1}. Upgrade to  <a href='https://www.vendor.example/products/odbc-powerpack/odbc-powerpack-sql-driver-editions-comparison.php?edition=upgrade&currentlicense={2}' class='ParameterToReplace' preserveparameter='edition;currentlicense'>higher plan</a> to remove limits.", FileHelper.ToSizeMB(MaxSize),
                    EditionType,_limitType), MaxSize);
            }
        }

        public void CheckMaxRowCountLimit(long count)
        {
            // Free's MaxRecords of 10,000 means a count of 10,000 already throws.
            if (MaxRecords > 0 && count >= MaxRecords)
            {
                throw new CountLimitException(String.Format(
                    "Row Count limit exceeds {0}. This is a {1}. Upgrade to  <a href='https://www.vendor.example/products/odbc-powerpack/odbc-powerpack-sql-driver-editions-comparison.php?edition=upgrade&currentlicense={2}' class='ParameterToReplace' preserveparameter='edition;currentlicense'>higher plan</a> to remove limits.", MaxRecords,
                    EditionType,_limitType), MaxRecords);
            }
        }

        public int GetMaxThreads(int maxParallelThreads)
        {
            // Minimum of the request and the cap: a request of 8 under Free gives 1. There is no
            // zero-or-less escape here, so any request at or below the cap passes through
            // unchanged.
            return maxParallelThreads > MaxThreads ? MaxThreads : maxParallelThreads;
        }

        /// <summary>
        /// Starts as Free, but the only constructor overwrites it with its argument first; it fills
        /// the last placeholder of each Check message.
        /// </summary>
        string _limitType="Free";

        /// <summary>
        /// Always throws the base LimitException, never a size or count subtype, naming the feature
        /// and EditionType.
        /// </summary>
        public void ThrowFreeLimitException(string feature)
        {
            throw new LimitException(string.Format("Feature [{0}] has limited support in this {1}.", feature,EditionType));
        }
    }

    /// <summary>
    /// Base of SizeLimitException and CountLimitException, so catching it covers every exception
    /// thrown in this file.
    /// </summary>
    public class LimitException : Exception
    {
        public LimitException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// A size cap was reached; LimitValue is the cap in bytes.
    /// </summary>
    public class SizeLimitException : LimitException
    {
        public SizeLimitException(string message, long limitValue) : base(message)
        {
            LimitValue = limitValue;
        }

        public long LimitValue { get; private set; }
    }

    /// <summary>
    /// A count cap (files or rows) was passed; LimitValue is the cap.
    /// </summary>
    public class CountLimitException : LimitException
    {
        public CountLimitException(string message, long limitValue) : base(message)
        {
            LimitValue = limitValue;
        }

        public long LimitValue { get; private set; }
    }


    /// <summary>
    /// Plain field holder for one search-and-replace setting; nothing here checks or uses the
    /// values.
    /// </summary>
    public class SearchReplaceSpecs
    {
        public bool ThrowErrorIfSearchStringNotFound;
        public SearchMode SearchMode;
        public string SearchFor;
        public string ReplaceWith;
        public bool IgnoreCase;
    }
}
