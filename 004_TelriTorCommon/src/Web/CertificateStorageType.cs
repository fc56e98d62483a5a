using System.ComponentModel;

namespace TelriTor.Common.Web
{
	/// <summary>
	/// Refer to the http://msdn.microsoft.com/en-us/library/system.security.cryptography.x509certificates.storelocation.aspx for more details
	/// </summary>
	public enum CertificateStorageType
	{
		/// <summary>
		/// Certificate Storage => Not Set
		/// </summary>
		[Description("<Not set>")]
		NotSet = 0,
		/// <summary>
		/// Certificate Storage => Local Machine (i.e. Computer Account Certificate Store)
		/// </summary>
		[Description("Stored in LocalMachine Storage Area")]
		LocalMachine = 1,
		/// <summary>
		/// Certificate Storage => Current User / My Certificate Store
		/// </summary>
		[Description("Stored in User Storage Area")]
		CurrentUser = 2,
		/// <summary>
		/// Certificate Storage => Physical PFX file
		/// </summary>
		[Description("Disk File: *.pfx / *.p12 format (PKCS#12)")]
		PfxFile = 3,
		/// <summary>
		/// Certificate Storage => Physical PEM file
		/// </summary>
		[Description("Disk File: *.pem format (PKCS#8, PKCS#1)")]
		PemFile = 4,
	}
}
