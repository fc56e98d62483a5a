/*
 * Checks facts about files and folders against an expected value, writes log lines to the console
 * or a rolling file, and produces random strings. Each validation action computes one value and
 * passes it to ValidationActionBase.Validate. That method compares the value through
 * CommonUtil.AssertValue, can save the outcome and error through a caller-supplied delegate, and
 * then throws or reports to an ILogger. The loggers route every message through
 * LoggerBase.WriteLog before raising the matching event. SolidSwiftRandom serves bytes from a
 * cryptographic generator through one static cache that every caller shares.
 */
namespace TelriTor.Common
{
	using System.Runtime.CompilerServices;
	using System;
	using System.Text;
	using TelriTor.Common.Cloud;
	using System.Collections.Generic;
	using System.IO;
	using System.Security.Cryptography;
	using System.Data;
	using System.Xml.Serialization;
	using Polly;
	using System.Web.Security;
	using System.Security;
	using System.Web.UI;
	using System.Web;
	using System.Windows.Forms;
	using TelriTor.Common.ConsoleApp;
	using System.Management;
	using System.Diagnostics;
	
	/// <summary>
	/// Compares whether the path exists with an expected boolean, using the equality operator.
	/// </summary>
	public class ValidateFileExistsAction : TelriTor.Common.BooleanValidationActionBase, TelriTor.Common.IValidationAction
	{
		string filePath;
		
		bool isRecursive;
		
		/// <summary>
		/// Because the operator is fixed to Eq, passing expected false makes the check pass only
		/// when no matching file is found.
		/// </summary>
		public ValidateFileExistsAction(string filepath, bool recursive, bool expected) : base(TelriTor.Common.Web.MatchOperator.Eq, expected)
		{
			this.isRecursive = recursive;
			this.filePath = filepath;
		}
		
		public void Validate()
		{
			// With the recursive flag a wildcard path also matches files in subfolders.
			bool result = TelriTor.Common.FileHelper.FileExists(this.filePath, this.isRecursive);
			// The path is appended to the message so a failure report names the path that was
			// checked.
			this.Validate(result, A.af.aew(89830)+this.filePath);
		}
	}
	
	public class ValidateFilePropertyAction : TelriTor.Common.ValidationActionBase, TelriTor.Common.IValidationAction
	{
		string filePath;
		
		TelriTor.Common.FileProperty property;
		
		bool isRecursive;
		
		public ValidateFilePropertyAction(string filepath, TelriTor.Common.FileProperty prop, bool recursive, TelriTor.Common.Web.MatchOperator op, object expected) : base(op, expected)
		{
			this.isRecursive = recursive;
			this.property = prop;
			this.filePath = filepath;
		}
		
		public void Validate()
		{
			int filecount;
			long totalsize;
			// The file count and total size come back through out parameters, and the returned
			// list holds the matching entries.
			System.Collections.Generic.List<System.IO.FileSystemInfo> list = FileHelper.GetFileInfoList(new FileSpecs(false, this.filePath, "", (string)null, false) {Recursive = this.isRecursive}, true, out filecount, out totalsize, false);
			// FileCount is compared once, as a single total; every other property is compared file
			// by file.
			if (this.property == TelriTor.Common.FileProperty.FileCount) {
				this.Validate((object)filecount, A.af.aew(89875)+this.property.ToString()+A.af.aew(89888)+this.filePath);
			}
			else {
				// Each file runs the whole reporting path again, so saved variables end up holding
				// the last file's outcome. With ThrowExceptionOnFailure, the first mismatching
				// file stops the loop. When no file matches, nothing is validated: no variable is
				// written and no exception is thrown.
				foreach (System.IO.FileInfo info in list) {
					object inputVal = FileHelper.GetFilePropertySingle(info, this.property, false);
					this.Validate(inputVal, A.af.aew(89875)+this.property.ToString()+A.af.aew(89888)+info.FullName);
				}
			}
		}
	}
	public class BooleanValidationActionBase : TelriTor.Common.ValidationActionBase
	{
		public BooleanValidationActionBase(TelriTor.Common.Web.MatchOperator op, object expectedVal) : base(op, expectedVal)
		{
		}
	}
	/// <summary>
	/// Holds the comparison operator, the expected value and the reporting options; subclasses
	/// compute an input and call Validate(input, message).
	/// </summary>
	public class ValidationActionBase
	{
		bool enableSaveStatus;
		
		bool enableSaveMessage;
		
		string statusVariable;
		
		string messageVariable;
		
		bool throwExceptionOnFailure;
		
		string customMessage;
		
		TelriTor.Common.ILogger logger;
		
		/// <summary>
		/// Receives a variable name and a value; when it is null, both save options are skipped
		/// without error.
		/// </summary>
		System.Action<string, object> writeVariable;
		
		object expectedValue;
		
		TelriTor.Common.Web.MatchOperator matchOperator;
		
		protected ValidationActionBase(TelriTor.Common.Web.MatchOperator op, object expectedVal)
		{
			this.ExpectedValue = expectedVal;
			this.Operator = op;
		}
		
		public bool EnableSaveStatus
		{
			get
			{
				return this.enableSaveStatus;
			}
			
			set
			{
				this.enableSaveStatus = value;
			}
		}

		public bool EnableSaveMessage
		{
			get
			{
				return this.enableSaveMessage;
			}
			
			set
			{
				this.enableSaveMessage = value;
			}
		}

		public string StatusVariable
		{
			get
			{
				return this.statusVariable;
			}
			
			set
			{
				this.statusVariable = value;
			}
		}

		public string MessageVariable
		{
			get
			{
				return this.messageVariable;
			}
			
			set
			{
				this.messageVariable = value;
			}
		}

		public bool ThrowExceptionOnFailure
		{
			get
			{
				return this.throwExceptionOnFailure;
			}
			
			set
			{
				this.throwExceptionOnFailure = value;
			}
		}

		public string CustomMessage
		{
			get
			{
				return this.customMessage;
			}
			
			set
			{
				this.customMessage = value;
			}
		}

		public TelriTor.Common.ILogger Logger
		{
			get
			{
				return this.logger;
			}
			
			set
			{
				this.logger = value;
			}
		}

		public System.Action<string, object> WriteVariable
		{
			get
			{
				return this.writeVariable;
			}
			
			set
			{
				this.writeVariable = value;
			}
		}
		
		/// <summary>
		/// Private and assigned only by the constructor, so the expected value cannot change after
		/// construction.
		/// </summary>
		object ExpectedValue
		{
			get
			{
				return this.expectedValue;
			}
			
			set
			{
				this.expectedValue = value;
			}
		}

		/// <summary>
		/// The setter is private, so only the constructor chooses the operator.
		/// </summary>
		public TelriTor.Common.Web.MatchOperator Operator
		{
			get
			{
				return this.matchOperator;
			}
			
			private set
			{
				this.matchOperator = value;
			}
		}
		
		protected void Validate(object inputVal, string message)
		{
			string error;
			// AssertValue returns whether the input matches and hands back an error text through
			// the out parameter.
			bool result = CommonUtil.AssertValue(message, Operator, ExpectedValue, inputVal, out error, false);
			// A status is saved only when EnableSaveStatus is on, StatusVariable is non-empty and
			// WriteVariable is set.
			if (this.EnableSaveStatus)
			{
				if (!string.IsNullOrEmpty(StatusVariable))
				{
					if (WriteVariable != null)
						WriteVariable(StatusVariable, result);
				}
			}
			// The saved message is the error exactly as AssertValue returned it, before any
			// CustomMessage prefix is added.
			if
				(this.EnableSaveMessage && !string.IsNullOrEmpty(MessageVariable) && WriteVariable != null)
				WriteVariable(MessageVariable, error);
			// Both variables are written before this point, so they still record the outcome when
			// the exception below leaves the method.
			if (!result) {
				if (!string.IsNullOrEmpty(CustomMessage))
					error = CustomMessage+A.af.aew(89937)+error;
				// Throwing takes precedence: a failure that throws is not also sent to the logger
				// as a warning.
				if (ThrowExceptionOnFailure)
					throw new System.Exception(error);
				if (Logger != null)
					Logger.FireWarning(error);
			}
			else {
				if (Logger != null)
					Logger.FireInfo(string.Format(A.af.aew(89944)));
			}
		}
	}
	public class ValidateFolderPropertyAction : TelriTor.Common.ValidationActionBase, TelriTor.Common.IValidationAction
	{
		string folderPath;
		
		string pattern;
		
		TelriTor.Common.FolderProperty property;
		
		bool isRecursive;
		
		bool isRegexPattern;
		
		public ValidateFolderPropertyAction(string folderpath, TelriTor.Common.FolderProperty prop, string pattern, bool isRegxPattern, bool recursive, TelriTor.Common.Web.MatchOperator op, object expected) : base(op, expected)
		{
			this.isRegexPattern = isRegxPattern;
			this.isRecursive = recursive;
			this.property = prop;
			this.pattern = pattern;
			this.folderPath = folderpath;
		}
		
		public void Validate()
		{
			System.IO.DirectoryInfo info;
			// GetDirectoryProperty also returns the inspected directory through info, and its full
			// name goes into the message.
			object inputVal = FileHelper.GetDirectoryProperty(this.folderPath, this.property, this.pattern, this.isRecursive, out info, this.isRegexPattern);
			this.Validate(inputVal, A.af.aew(90013)+this.property.ToString()+A.af.aew(89888)+info.FullName);
		}
	}
	/// <summary>
	/// Logs only to the console; each Fire method forwards to the base class, which writes the line
	/// and then raises the event.
	/// </summary>
	public class ConsoleLogger : TelriTor.Common.LoggerBase, TelriTor.Common.ILogger
	{
		static TelriTor.Common.ConsoleLogger instance;
		
		public ConsoleLogger()
		{
			this.EnableConsoleLogging = true;
			this.EnableFileLogging = false;
		}
		
		/// <summary>
		/// The object is created on the first call, and every later call returns that same
		/// instance.
		/// </summary>
		public static TelriTor.Common.ILogger GetInstance()
		{
			if (instance == null)
				instance = new TelriTor.Common.ConsoleLogger();
			return instance;
		}
		
		public void FireInfo(string msg, bool forDetailed)
		{
			this.FireOnInformation(msg);
		}
		
		public void FireInfo(string msg)
		{
			this.FireOnInformation(msg);
		}
		
		public void FireError(string msg)
		{
			this.FireOnError(msg);
		}
		
		public void FireWarning(string msg)
		{
			this.FireOnWarning(msg);
		}
	}
	/// <summary>
	/// Logs only to a file. The file name is built from LogFile, so LogFile should be assigned
	/// before the first message.
	/// </summary>
	public class FileLogger : TelriTor.Common.LoggerBase, TelriTor.Common.ILogger
	{
		public FileLogger()
		{
			this.EnableConsoleLogging = false;
			this.EnableFileLogging = true;
		}
		
		public void FireInfo(string msg, bool forDetailed)
		{
			this.FireOnInformation(msg);
		}
		
		public void FireInfo(string msg)
		{
			this.FireOnInformation(msg);
		}
		
		public void FireError(string msg)
		{
			this.FireOnError(msg);
		}
		
		public void FireWarning(string msg)
		{
			this.FireOnWarning(msg);
		}
	}
	/// <summary>
	/// Formats each message, writes it to the console and/or a file, and then raises OnError,
	/// OnWarning or OnInformation.
	/// </summary>
	public class LoggerBase : System.IDisposable, TelriTor.Common.ILogger
	{
		bool prefixTimestamp;
		
		TelriTor.Common.LogDetailLevel logLevel;
		
		System.IO.StreamWriter logWriter;
		
		public TelriTor.Common.LogDetailLevel Level;
		
		public string LogFile;
		
		public int MaxFileSize;
		
		public string MaxFileTimeToKeep = A.af.aew(90323);
		
		public string RollingFilePrefix = A.af.aew(90330);
		
		public const string DEFAULT_ROLLING_FILE_PREFIX = "zslog_";
		
		public bool EnableFileLogging = false;
		
		public bool EnableConsoleLogging = false;
		
		public bool OverWriteLog = true;
		
		public TelriTor.Common.LogRollingType RollingType;
		
		/// <summary>
		/// Static, so the process id is looked up once, on the first write by any logger, and then
		/// reused.
		/// </summary>
		static int processId;
		
		string currentFileName;
		
		string overwrittenFileName;
		
		/// <summary>
		/// Static and shared by all loggers; zero means no cleanup has run yet in this process.
		/// </summary>
		static int cleanupCount;
		
		public LoggerBase()
		{
		}
		
		public LoggerBase(bool logToFile, string filePath)
		{
			this.EnableFileLogging = logToFile;
			this.LogFile = filePath;
		}
		
		public bool PrefixTimestamp {
			get {
				return this.prefixTimestamp;
			}
			
			set {
				this.prefixTimestamp = value;
			}
		}

		public TelriTor.Common.LogDetailLevel LogLevel {
			get {
				return this.logLevel;
			}
			
			set {
				this.logLevel = value;
			}
		}
		
		public void FireInfo(string msg, bool forDetailed)
		{
			this.FireOnInformation(msg);
		}
		
		/// <summary>
		/// At Detailed level or above, the managed thread id is passed as a third format argument
		/// beside the time and the message.
		/// </summary>
		public static string GetMsgWithTimestamp(string msg, TelriTor.Common.LogDetailLevel logLevel)
		{
			if (logLevel >= TelriTor.Common.LogDetailLevel.Detailed) {
				int currentThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
				return string.Format(A.af.aew(90030), System.DateTime.Now.ToStringInvariant(A.af.aew(90071)), msg, currentThreadId);
			}
			else
				return string.Format(A.af.aew(90096), System.DateTime.Now.ToStringInvariant(A.af.aew(90071)), msg);
		}
		
		public void FireInfo(string msg)
		{
			this.FireOnInformation(msg);
		}
		
		public void FireError(string msg)
		{
			this.FireOnError(msg);
		}
		
		public void FireWarning(string msg)
		{
			this.FireOnWarning(msg);
		}
		
		public event TelriTor.Common.Cloud.ActionEventHandler OnError;
		
		public event TelriTor.Common.Cloud.ActionEventHandler OnWarning;
		
		public event TelriTor.Common.Cloud.ActionEventHandler OnInformation;
		
		/// <summary>
		/// Builds one line from the time, a type label, the message and the process id, in that
		/// argument order.
		/// </summary>
		void WriteLog(TelriTor.Common.Cloud.ActionEventArg e)
		{
			System.DateTime now = System.DateTime.Now;
			string type = A.af.aew(90115);
			if (e.MessageType == TelriTor.Common.Cloud.MessageType.Error)
				type = A.af.aew(90124);
			else if (e.MessageType == TelriTor.Common.Cloud.MessageType.Warning)
				type = A.af.aew(90135);
			// A value of zero or less means the id has not been fetched yet.
			if (TelriTor.Common.LoggerBase.processId <= 0)
				TelriTor.Common.LoggerBase.processId = System.Diagnostics.Process.GetCurrentProcess().Id;
			string pref = string.Format(A.af.aew(90144), now.ToStringInvariant(A.af.aew(90071)), type, e.Message, TelriTor.Common.LoggerBase.processId);
			if (EnableConsoleLogging)
			{
				if (e.MessageType == TelriTor.Common.Cloud.MessageType.Error)
					ConsoleUtil.WriteLine(pref, ConsoleColor.Red);
				else if (e.MessageType == TelriTor.Common.Cloud.MessageType.Warning)
					ConsoleUtil.WriteLine(pref, ConsoleColor.DarkYellow);
				else
					ConsoleUtil.WriteLine(pref);
			}
			// The file is opened and closed for every line, inside a TimedLock with a 5000
			// timeout.
			if (this.EnableFileLogging) {
				try
				{
					using (new TimedLock(5000, null))
					{
						// The name is recomputed on every write, so a rolling log moves to a new
						// file as soon as its time-based suffix changes.
						string file = GetFileName(true);
						this.DeleteOldLogFiles();
						
						// With OverWriteLog the file is truncated on this logger's first write to
						// it; later lines are appended.
						using (System.IO.StreamWriter writer = new System.IO.StreamWriter(file, !this.OverWriteLog || file == this.overwrittenFileName))
						{
							// With Hour rolling and OverWriteLog, the first write after the hour
							// changes sees a name that differs from overwrittenFileName. That file
							// is therefore truncated once and then appended to.
							this.overwrittenFileName = file;
							writer.WriteLine(pref);
						}
					}
				}
				catch (TimeoutException) {
					throw;
				}
			}
		}
		
		void CloseWriterIfFileChanged()
		{
			if (!EnableFileLogging || RollingType == LogRollingType.None)
				return;
			if (GetFileName(true) == currentFileName)
				return;
			if (this.logWriter != null)
			{
				this.logWriter.Flush();
				this.logWriter.Dispose();
				this.logWriter = null;
			}
		}
		
		/// <summary>
		/// Without force, the name computed earlier is reused; with force, it is rebuilt from
		/// LogFile, RollingFilePrefix and the current rolling suffix.
		/// </summary>
		protected virtual string GetFileName(bool force = false)
		{
			if (!force)
			{
				if (currentFileName != null)
					return currentFileName;
			}
			if (RollingType == LogRollingType.None)
				currentFileName = this.LogFile;
			else
			{
				// With DayOfMonth rolling on the 7th, the name is LogFile, then RollingFilePrefix,
				// then a suffix beginning with 7, so files are reused each month.
				currentFileName = this.LogFile + this.RollingFilePrefix+GetRollingSuffix();
			}
			return currentFileName;
		}
		
		/// <summary>
		/// Each rolling type formats a part of the current time and adds the same tail string.
		/// DayOfWeek gives the day name, so files repeat weekly; any type not listed here throws
		/// NotImplementedException.
		/// </summary>
		string GetRollingSuffix()
		{
			if (RollingType == LogRollingType.None)
				return string.Empty;
			if (RollingType == LogRollingType.Date)
				return DateTime.Now.ToStringInvariant(A.af.aew(25804))+A.af.aew(90191);
			else if (RollingType == LogRollingType.DayOfWeek)
				return DateTime.Now.DayOfWeek+A.af.aew(90191);
			else if (RollingType == LogRollingType.DayOfMonth)
				return DateTime.Now.Day+A.af.aew(90191);
			else if (RollingType == LogRollingType.Hour)
				return DateTime.Now.ToStringInvariant(A.af.aew(90200))+A.af.aew(90191);
			else if (RollingType == LogRollingType.Minute)
				return DateTime.Now.ToStringInvariant(A.af.aew(90223))+A.af.aew(90191);
			else if (RollingType == LogRollingType.Second)
				return DateTime.Now.ToStringInvariant(A.af.aew(90250))+A.af.aew(90191);
			else
				throw new NotImplementedException(A.af.aew(90281)+RollingType);
		}
		
		/// <summary>
		/// Dispatches on the message type; a type that matches none of the three branches is
		/// neither logged nor raised.
		/// </summary>
		protected virtual void FireMessage(TelriTor.Common.Cloud.ActionEventArg e)
		{
			if (e.MessageType == TelriTor.Common.Cloud.MessageType.Error)
				this.FireOnError(e);
			else if (e.MessageType == TelriTor.Common.Cloud.MessageType.Information)
				this.FireOnInformation(e);
			else if (e.MessageType == TelriTor.Common.Cloud.MessageType.Warning)
				this.FireOnWarning(e);
		}
		
		/// <summary>
		/// The log line is written before handlers run, so a timeout thrown by WriteLog stops the
		/// event from being raised. The handler is copied to a local variable first, so an
		/// unsubscribe between the check and the call cannot leave it null.
		/// </summary>
		protected virtual void FireOnError(TelriTor.Common.Cloud.ActionEventArg e)
		{
			WriteLog(e);
			TelriTor.Common.Cloud.ActionEventHandler h = this.OnError;
			if (h != null)
				h(this, e);
		}
		protected virtual void FireOnInformation(string msg)
		{
			this.FireOnInformation(new TelriTor.Common.Cloud.ActionEventArg(msg, TelriTor.Common.Cloud.MessageType.Information));
		}
		
		protected virtual void FireOnError(string msg)
		{
			FireOnError(new TelriTor.Common.Cloud.ActionEventArg(msg, TelriTor.Common.Cloud.MessageType.Error));
		}
		
		protected virtual void FireOnWarning(string msg)
		{
			FireOnWarning(new TelriTor.Common.Cloud.ActionEventArg(msg, TelriTor.Common.Cloud.MessageType.Warning));
		}
		
		protected virtual void FireOnInformation(TelriTor.Common.Cloud.ActionEventArg e)
		{
			WriteLog(e);
			TelriTor.Common.Cloud.ActionEventHandler h = this.OnInformation;
			if (h != null)
				h(this, e);
		}
		
		protected virtual void FireOnWarning(TelriTor.Common.Cloud.ActionEventArg e)
		{
			WriteLog(e);
			TelriTor.Common.Cloud.ActionEventHandler h = this.OnWarning;
			if (h != null)
				h(this, e);
		}
		
		/// <summary>
		/// Static and set when the type is initialised, so all loggers share a single cleanup
		/// schedule.
		/// </summary>
		static System.DateTime lastCleanupTime = System.DateTime.Now;
		
		/// <summary>
		/// Runs only for rolling logs with a non-empty MaxFileTimeToKeep.
		/// </summary>
		void DeleteOldLogFiles()
		{
			if (RollingType == LogRollingType.None)
				return;
			if (!string.IsNullOrEmpty(this.MaxFileTimeToKeep))
			{
				// Cleanup runs on the first write in the process and then at most once every 60
				// minutes. Math.Abs also triggers it when the clock moves back 60 minutes or more.
				if (cleanupCount <= 0 || Math.Abs((lastCleanupTime - System.DateTime.Now).TotalMinutes) >= 60)
				{
					cleanupCount++;
					lastCleanupTime = System.DateTime.Now;
					FileSpecs fs = new FileSpecs(this.LogFile+A.af.aew(81883)+this.RollingFilePrefix+A.af.aew(90312));
					// Files newer than MaxFileTimeToKeep are excluded from the match, so only
					// older rolled files are deleted.
					fs.ExcludeNewerThan = MaxFileTimeToKeep;
					var success    = FileHelper.DeleteFiles(fs, true);
				}
			}
		}
		
		protected void CloseLogger()
		{
			if (logWriter != null)
			{
				lock (logWriter)
				{
					this.logWriter.Close();
				}
			}
		}
		
		/// <summary>
		/// Closes the held writer if there is one; files opened in WriteLog are already closed by
		/// their using blocks.
		/// </summary>
		public void Dispose()
		{
			this.CloseLogger();
		}
	}
	/// <summary>
	/// Serves random bytes from RNGCryptoServiceProvider through a static cache and maps them onto
	/// character sets; the Unsafe variants skip the lock on the cache.
	/// </summary>
	public static class SolidSwiftRandom
	{
		private static char[] alphaNumericChars = A.af.aew(90343).ToCharArray();
		private static int byteRange = 256;
		/// <summary>
		/// With 62 characters, 256 % 62 is 8, so the limit is 247. Bytes 0..247 are 248 values,
		/// which is 4 × 62, so every residue is equally likely.
		/// </summary>
		private static byte alphaNumericMax = (byte) (TelriTor.Common.SolidSwiftRandom.byteRange - TelriTor.Common.SolidSwiftRandom.byteRange % TelriTor.Common.SolidSwiftRandom.alphaNumericChars.Length - 1);
		private static char[] base64Chars = A.af.aew(90468).ToCharArray();
		
		/// <summary>
		/// Reused by UnsafeRandomBase64 and reallocated only when the requested length changes.
		/// </summary>
		private static byte[] unsafeByteBuffer = null;
		
		private static char[] unsafeCharBuffer = null;
		
		private static bool bypassCache = false;
		
		/// <summary>
		/// bypassCache is initialised first and is false here, so the cache starts at 1,000,000
		/// bytes.
		/// </summary>
		private static byte[] cache = new byte[TelriTor.Common.SolidSwiftRandom.bypassCache ? 1 : 1000000];
		
		/// <summary>
		/// After every refill or read, cachePosition plus cacheRemaining equals cache.Length.
		/// </summary>
		private static int cachePosition;
		
		private static int cacheRemaining;
		
		private static System.Security.Cryptography.RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
		
		public static string RandomAlphaNumeric(int Length)
		{
			byte[] buffer = new byte[Length];
			char[] data = new char[Length];
			SolidSwiftRandom.GetBytesWithMax(buffer, SolidSwiftRandom.alphaNumericMax);
			for (int i = 0; i < Length; i++)
			{
				// Bytes have already been limited to alphaNumericMax, so taking them modulo 62
				// spreads evenly over 62 characters.
				data[i] = SolidSwiftRandom.alphaNumericChars[buffer[i] % 62];
			}
			return new string(data);
		}
		
		public static string RandomBase64(int Length)
		{
			byte[] buffer = new byte[Length];
			char[] data = new char[Length];
			SolidSwiftRandom.GetBytes(buffer);
			for (int i = 0; i < Length; i++)
			{
				// No limit is applied because 256 is a multiple of 64: each residue 0..63 comes
				// from exactly four byte values.
				data[i] = SolidSwiftRandom.base64Chars[buffer[i] % 64];
			}
			return new string(data);
		}
		
		/// <summary>
		/// The shared buffers and the cache are used without a lock; new string copies the
		/// characters, so the returned string does not change when the buffer is reused.
		/// </summary>
		public static string UnsafeRandomBase64(int Length)
		{
			if (SolidSwiftRandom.unsafeByteBuffer == null || SolidSwiftRandom.unsafeByteBuffer.Length != Length)
			{
				SolidSwiftRandom.unsafeByteBuffer = new byte[Length];
				SolidSwiftRandom.unsafeCharBuffer = new char[Length];
			}
			SolidSwiftRandom.UnsafeGetBytes(SolidSwiftRandom.unsafeByteBuffer);
			for (int i = 0; i < Length; i++)
			{
				SolidSwiftRandom.unsafeCharBuffer[i] = SolidSwiftRandom.base64Chars[SolidSwiftRandom.unsafeByteBuffer[i] % 64];
			}
			return new string(SolidSwiftRandom.unsafeCharBuffer);
		}
		
		public static string RandomString(int Length, char[] charSet)
		{
			byte[] buffer = new byte[Length];
			char[] data = new char[Length];
			// For a 10-character set, 256 % 10 is 6, so MAX is 249 and bytes 0..249 give 25 of
			// each residue. A set whose length divides 256 gets MAX 255, and then no byte is
			// redrawn.
			byte MAX = (byte) (TelriTor.Common.SolidSwiftRandom.byteRange - TelriTor.Common.SolidSwiftRandom.byteRange % charSet.Length - 1);
			SolidSwiftRandom.GetBytesWithMax(buffer, MAX);
			for (int i = 0; i < Length; i++)
			{
				data[i] = charSet[buffer[i] % charSet.Length];
			}
			return new string(data);
		}
		
		/// <summary>
		/// Counts calls that go straight to the generator, including cache refills.
		/// </summary>
		static int directBytesCalls = 0;
		
		public static int DirectBytesCalls {
			get { return SolidSwiftRandom.directBytesCalls; }
		}
		
		public static void ResetDirectBytesCallsCount()
		{
			SolidSwiftRandom.directBytesCalls = 0;
		}
		
		public static void DirectGetBytes(byte[] buffer)
		{
			SolidSwiftRandom.directBytesCalls++;
			SolidSwiftRandom.rng.GetBytes(buffer);
		}
		
		/// <summary>
		/// Replaces the cache and fills it with one direct call, then resets the counter so that
		/// refill is not counted.
		/// </summary>
		public static void ChangeCacheMode(bool byPassCache)
		{
			SolidSwiftRandom.bypassCache = byPassCache;
			SolidSwiftRandom.cache = new byte[byPassCache ? 1 : 1000000];
			SolidSwiftRandom.RefillCache();
			SolidSwiftRandom.ResetDirectBytesCallsCount();
		}
		
		public static void GetBytes(byte[] buffer)
		{
			// Buffers larger than the cache, or any buffer in bypass mode, are filled directly
			// instead of from the cache.
			if (SolidSwiftRandom.bypassCache || buffer.Length > SolidSwiftRandom.cache.Length)
			{
				SolidSwiftRandom.DirectGetBytes(buffer);
				return;
			}
			lock (SolidSwiftRandom.cache)
			{
				// When fewer bytes remain than requested, the whole cache is refilled and the
				// leftover bytes are discarded rather than combined with new ones.
				SolidSwiftRandom.EnsureCache(buffer.Length);
				Buffer.BlockCopy(SolidSwiftRandom.cache, SolidSwiftRandom.cachePosition, buffer, 0, buffer.Length);
				SolidSwiftRandom.cachePosition += buffer.Length;
				SolidSwiftRandom.cacheRemaining -= buffer.Length;
			}
		}
		
		/// <summary>
		/// Same steps as GetBytes but with no lock around the cache position.
		/// </summary>
		public static void UnsafeGetBytes(byte[] buffer)
		{
			if (SolidSwiftRandom.bypassCache || buffer.Length > SolidSwiftRandom.cache.Length)
			{
				SolidSwiftRandom.DirectGetBytes(buffer);
				return;
			}
			SolidSwiftRandom.EnsureCache(buffer.Length);
			Buffer.BlockCopy(SolidSwiftRandom.cache, SolidSwiftRandom.cachePosition, buffer, 0, buffer.Length);
			SolidSwiftRandom.cachePosition += buffer.Length;
			SolidSwiftRandom.cacheRemaining -= buffer.Length;
		}
		
		public static byte GetByte()
		{
			lock (SolidSwiftRandom.cache)
			{
				return SolidSwiftRandom.NextCachedByte();
			}
		}
		
		private static byte NextCachedByte()
		{
			// In bypass mode the cache is one byte long, so every byte costs one refill, which is
			// one direct generator call.
			if (SolidSwiftRandom.bypassCache || 1 > SolidSwiftRandom.cacheRemaining)
				SolidSwiftRandom.RefillCache();
			SolidSwiftRandom.cachePosition++;
			SolidSwiftRandom.cacheRemaining--;
			return SolidSwiftRandom.cache[SolidSwiftRandom.cachePosition - 1];
		}
		
		public static void GetBytesWithMax(byte[] buffer, byte max)
		{
			// Buffers larger than half the cache skip it and go straight to the generator.
			if (SolidSwiftRandom.bypassCache || buffer.Length > SolidSwiftRandom.cache.Length / 2)
			{
				SolidSwiftRandom.DirectGetBytes(buffer);
				// A limit of 255 accepts every byte, so no redraw is needed.
				if (max == 255) return;
				// The lock is needed even on the direct path, because ApplyMax draws replacement
				// bytes from the shared cache.
				lock (SolidSwiftRandom.cache)
				{
					SolidSwiftRandom.ApplyMax(buffer, max);
				}
			}
			else
			{
				lock (SolidSwiftRandom.cache)
				{
					SolidSwiftRandom.EnsureCache(buffer.Length);
					Buffer.BlockCopy(SolidSwiftRandom.cache, SolidSwiftRandom.cachePosition, buffer, 0, buffer.Length);
					SolidSwiftRandom.cachePosition += buffer.Length;
					SolidSwiftRandom.cacheRemaining -= buffer.Length;
					if (max == 255) return;
					SolidSwiftRandom.ApplyMax(buffer, max);
				}
			}
		}
		
		public static void UnsafeGetBytesWithMax(byte[] buffer, byte max)
		{
			if (SolidSwiftRandom.bypassCache || buffer.Length > SolidSwiftRandom.cache.Length / 2)
			{
				SolidSwiftRandom.DirectGetBytes(buffer);
				if (max == 255) return;
				SolidSwiftRandom.ApplyMax(buffer, max);
			}
			else
			{
				SolidSwiftRandom.EnsureCache(buffer.Length);
				Buffer.BlockCopy(SolidSwiftRandom.cache, SolidSwiftRandom.cachePosition, buffer, 0, buffer.Length);
				SolidSwiftRandom.cachePosition += buffer.Length;
				SolidSwiftRandom.cacheRemaining -= buffer.Length;
				if (max == 255) return;
				SolidSwiftRandom.ApplyMax(buffer, max);
			}
		}
		
		private static void EnsureCache(int count)
		{
			if (count > SolidSwiftRandom.cacheRemaining)
				SolidSwiftRandom.RefillCache();
		}
		
		private static void RefillCache()
		{
			SolidSwiftRandom.DirectGetBytes(SolidSwiftRandom.cache);
			SolidSwiftRandom.cachePosition = 0;
			SolidSwiftRandom.cacheRemaining = SolidSwiftRandom.cache.Length;
		}
		
		/// <summary>
		/// Rejection sampling: each byte above max is replaced by fresh cached bytes until one
		/// falls within range, for example 250 being redrawn when max is 247.
		/// </summary>
		private static void ApplyMax(byte[] buffer, byte max)
		{
			for (int i = 0; i < buffer.Length; i++)
				while (buffer[i] > max)
					buffer[i] = SolidSwiftRandom.NextCachedByte();
		}
	}
}
