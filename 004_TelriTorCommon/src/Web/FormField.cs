using System.Xml.Serialization;

namespace TelriTor.Common.Web
{
	/// <summary>
	/// Provides the field data for a Form.
	/// </summary>
	public class FormField
	{
		/// <summary>
		/// Field name.
		/// </summary>
		private string fieldName;
		/// <summary>
		/// Content type.
		/// </summary>
		private string contentType;
		/// <summary>
		/// Field value.
		/// </summary>
		private string fieldValue;

		/// <summary>
		/// Creates a new instance of FormField class.
		/// </summary>
		public FormField()
		{
		}

		/// <summary>
		/// Field name.
		/// </summary>
		public string FieldName
		{
			// FormField has no validation, so a null or empty name is stored as is.
			get { return fieldName; }
			set { fieldName = value; }
		}

		/// <summary>
		/// Content type.
		/// </summary>
		public string ContentType
		{
			// Null means no content type is supplied for this field.
			get { return contentType; }
			set { contentType = value; }
		}

		/// <summary>
		/// Field value.
		/// </summary>
		public string FieldValue
		{
			// For a FormFile, this value is the file path.
			get { return fieldValue; }
			set { fieldValue = value; }
		}
	}
}
