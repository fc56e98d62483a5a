/*
 * Maps a value found at a Path to a Target, with a required flag and a description, and gets or
 * sets that value untyped.
 */
using TelriTor.Common.Log;
using TelriTor.Common.Parser;
using TelriTor.Common.Util;
using TelriTor.Common.Ssis;
using TelriTor.Common.Data;
using System.IO;

namespace TelriTor.Common.Web
{
	public interface IParserMapping
	{
		string Path { get; set; }
		string Target { get; set; }

		bool Required { get; set; }
		string Description { get; set; }

		object GetValue();

		void SetValue(object val);
	}
}
