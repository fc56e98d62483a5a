namespace TelriTor.Common.Connectivity {
	/// <summary>
	/// Arguments to be passed for MetaUrl
	/// </summary>
	public class MetaUrlArgs {
		/// <summary>
		/// The parameterless constructor sets nothing; it exists only so the arguments type can be
		/// created with no values.
		/// </summary>
		public MetaUrlArgs() {
		}
	}


}
