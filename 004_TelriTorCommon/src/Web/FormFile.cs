using System.IO;
using System.Xml.Serialization;

namespace TelriTor.Common.Web
{
	/// <summary>
	/// Allows to provide the file information while posting the data to server.
	/// </summary>
	public class FormFile : FormField
	{
		/// <summary>
		/// Stream to upload.
		/// </summary>
		private Stream stream;

		/// <summary>
		/// Creates a new instance of FormFile class.
		/// </summary>
		public FormFile()
		{
		}

		/// <summary>
		/// Filename of the file.
		/// </summary>
		public string FileName
		{
			// Returns an empty string, never null, when no path is set.
			get
			{
				if (string.IsNullOrEmpty(this.FilePath)) return string.Empty;
				return Path.GetFileName(this.FilePath);
			}
		}

		/// <summary>
		/// Path of the file.
		/// </summary>
		public string FilePath
		{
			// FilePath shares storage with FieldValue, so setting either one changes the other.
			get { return this.FieldValue; }
			set { this.FieldValue = value; }
		}
		/// <summary>
		/// Stream to upload.
		/// </summary>
		public Stream Stream
		{
			// The stream and FilePath are independent. Setting one does not fill in the other.
			get { return stream; }
			set { stream = value; }
		}
	}
}
