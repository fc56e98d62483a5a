using System;
namespace Amib.Threading
{
	#region WorkItemCancelException class
	/// <summary>
	/// Represents the exception that is thrown when a work item 
	/// was cancelled
	/// </summary>
	[Serializable]
	public sealed class WorkItemCancelException : Exception
	{
		public WorkItemCancelException()
		{
		}

		public WorkItemCancelException(string message)
			: base(message)
		{
		}

		public WorkItemCancelException(String message, Exception e)
			: base(message, e)
		{
		}

		/// <summary>
		/// Deserialisation constructor, needed for the [Serializable] exception to cross boundaries
		/// that serialise it.
		/// </summary>
		public WorkItemCancelException(
				System.Runtime.Serialization.SerializationInfo si, 
				System.Runtime.Serialization.StreamingContext sc)
			: base(si,sc)
		{}
	}
	#endregion

	#region WorkItemTimeoutException class
	/// <summary>
	/// Represents the exception that is thrown when a work item 
	/// is timed out
	/// </summary>
	[Serializable]
	public sealed class WorkItemTimeoutException : Exception
	{
		public WorkItemTimeoutException()
		{
		}

		public WorkItemTimeoutException(string message)
			: base(message)
		{
		}

		public WorkItemTimeoutException(String message, Exception e)
			: base(message, e)
		{
		}

		/// <summary>
		/// Deserialisation constructor, needed so the exception can be serialised across
		/// boundaries.
		/// </summary>
		public WorkItemTimeoutException(
				System.Runtime.Serialization.SerializationInfo si, 
				System.Runtime.Serialization.StreamingContext sc)
			: base(si,sc)
		{}
	}
	#endregion

	#region WorkItemResultException class
	/// <summary>
	/// Thrown when trying to access the result, 
	/// of a cancelled work item)
	/// </summary>
	[Serializable]
	public sealed class WorkItemResultException : Exception
	{
		public WorkItemResultException()
		{}

		public WorkItemResultException(string message)
			: base(message)
		{}

		public WorkItemResultException(String message, Exception e)
			: base(message, e)
		{}

		/// <summary>
		/// Deserialisation constructor, needed so the exception can be serialised across
		/// boundaries.
		/// </summary>
		public WorkItemResultException(
				System.Runtime.Serialization.SerializationInfo si, 
				System.Runtime.Serialization.StreamingContext sc)
			: base(si,sc)
		{}
	}
	#endregion
}
