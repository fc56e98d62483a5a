/*
 * Gives cloud connection managers a shared set of tuning options (timeout, retry count and
 * interval, parallel threads, progress interval), each read and written straight through to the
 * property bag cast to CloudConnectionBase. SaveOptionsToXML and LoadOptionsFromXML persist the
 * same five values as attributes on an element the caller supplies, so a subclass saves to and
 * later loads from the same element. The attribute names must match between the two methods.
 */
namespace TelriTor.PowerPack.Common
{
    using System;
    using System.ComponentModel;
    using System.Xml;
    using Microsoft.SqlServer.Dts.Runtime;
    using TelriTor.Common.Connectivity;
    using TelriTor.Json;
    using System.Globalization;

    public class CloudConnectionManagerBase : DtsBaseConnection
    {
        private const string PROGRESS_UPDATE_INTERVAL_DESCRIPTION = "Update interval in KB. System will report upload/download progress based on this setting. By default progress is reported every 1000 KB.";

        /// <summary>
        /// Casts ConnectionPropBag on every access, so the bag must already be a
        /// CloudConnectionBase before any option property is touched; otherwise the cast throws
        /// InvalidCastException.
        /// </summary>
        private CloudConnectionBase _ConnMeta { get { return ((CloudConnectionBase)ConnectionPropBag); } }

        [Description(PROGRESS_UPDATE_INTERVAL_DESCRIPTION)]
        public int ProgressUpdateInterval
        {
            get { return _ConnMeta.ProgressUpdateIntervalKB; }
            set { _ConnMeta.ProgressUpdateIntervalKB = value; }
        }

        public virtual int Timeout
        {
            get { return _ConnMeta.Timeout; }
            set { _ConnMeta.Timeout = value; }
        }

        public int MaxRetryOnError
        {
            get { return _ConnMeta.MaxRetryOnError; }
            set { _ConnMeta.MaxRetryOnError = value; }
        }

        public int RetryInterval
        {
            get { return _ConnMeta.RetryInterval; }
            set { _ConnMeta.RetryInterval = value; }
        }

        public int MaxParallelThreads
        {
            get { return _ConnMeta.MaxParallelThreads; }
            set { _ConnMeta.MaxParallelThreads = value; }
        }

        /// <summary>
        /// Writes each number with the invariant culture so the stored text doesn't vary with the
        /// machine's regional settings. Attribute names differ from property names: MaxRetryOnError
        /// is stored as Retries and MaxParallelThreads as Threads.
        /// </summary>
        public void SaveOptionsToXML(XmlDocument doc, XmlNode rootElement, CloudConnectionBase propBag)
        {
            CreateAttribute(doc, rootElement, "Timeout", propBag.Timeout.ToString(CultureInfo.InvariantCulture));
            CreateAttribute(doc, rootElement, "RetryInterval", propBag.RetryInterval.ToString(System.Globalization.CultureInfo.InvariantCulture));
            CreateAttribute(doc, rootElement, "Retries", propBag.MaxRetryOnError.ToString(System.Globalization.CultureInfo.InvariantCulture));
            CreateAttribute(doc, rootElement, "Threads", propBag.MaxParallelThreads.ToString(System.Globalization.CultureInfo.InvariantCulture));
            CreateAttribute(doc, rootElement, "ProgressUpdateInterval", propBag.ProgressUpdateIntervalKB.ToString(System.Globalization.CultureInfo.InvariantCulture)); // KB
        }


        protected void LoadOptionsFromXML(XmlElement rootElement, CloudConnectionBase propBag)
        {
            // Any exception, such as a FormatException from non-numeric text, ends loading
            // silently. Values assigned before it stay, and later ones keep their old values.
            // Example: with Retries="abc", Timeout is updated, while Retries, RetryInterval,
            // Threads and ProgressUpdateInterval are left as they were.
            try
            {
                propBag.Timeout = Convert.ToInt32(GetAttribute(rootElement, "Timeout"));
                propBag.MaxRetryOnError = Convert.ToInt32(GetAttribute(rootElement, "Retries"));
                propBag.RetryInterval = Convert.ToInt32(GetAttribute(rootElement, "RetryInterval"));
                propBag.MaxParallelThreads = Convert.ToInt32(GetAttribute(rootElement, "Threads"));
                propBag.ProgressUpdateIntervalKB = Convert.ToInt32(GetAttribute(rootElement, "ProgressUpdateInterval")); // KB
            }
            catch (Exception)
            {
            }
        }
    }
}
