namespace TelriTor.Common.Web
{
	/// <summary>
	/// Certificate store to search; members are mapped onto the framework StoreName by name.
	/// </summary>
	public enum CertificateStoreName
	{
		None,
		My
	}
}
