/*
 * Configures a parse: a Path to read data from, a source set by a ValueAccessMode and a value, the
 * mappings to fill, and a setter callback that takes a name and a value, with Parse to run it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelriTor.Common.Log;
using TelriTor.Common.Parser;
using TelriTor.Common.Util;
using TelriTor.Common.Ssis;
using TelriTor.Common.Data;

namespace TelriTor.Common.Web
{
	public interface IParserSetting
	{
		string Path { get; set; } //i.e. Path where to extract data from
		void AssignVariableSetter(Action<string, object> prop);
		void AssignSource(ValueAccessMode mode, string value);
		IEnumerable<IParserMapping> GetMappings();
		void AddMapping(IParserMapping mapping);
		void Parse();
	}
}
