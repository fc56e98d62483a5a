/*
 * Declares the constants that identify a CSV parser data flow component, together with the
 * component class. The class gets all of its behaviour from JsonParserBase. The constants are used
 * in two places: the DtsPipelineComponent attribute, which registers the component's name, icon,
 * UI type and version with SSIS, and the base constructor, which receives the capability flags and
 * the help text resources.
 */
using System;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.Data;
using TelriTor.PowerPack.Adapter;
using TelriTor.PowerPack.Adapter.JsonSource;
using TelriTor.PowerPack.Common;
using TelriTor.Common;

namespace TelriTor.PowerPack.Transform.CsvParserTransform
{
	#region Consts

	/// <summary>
	/// Attribute arguments must be compile-time constants, so only the const members can go into
	/// DtsPipelineComponent. The static readonly flags are passed only to the constructor.
	/// </summary>
	public class Consts : GlobalConsts
	{
		/// <summary>
		/// SSIS compares this CurrentVersion with the version saved in a package, so increasing it
		/// affects how existing packages are loaded.
		/// </summary>
		public const int CUR_VERSION = 2;
		public const Microsoft.SqlServer.Dts.Pipeline.ComponentType COMP_TYPE = Microsoft.SqlServer.Dts.Pipeline.ComponentType.Transform;
		/// <summary>
		/// The help address is built at compile time and ends with CLASSNAME as its last query
		/// value.
		/// </summary>
		public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=" + CLASSNAME;
		public const string CLASSNAME = "CsvParserTransform";
		public const string DISPLAY_NAME_BASE = "CSV Parser Transform";
		public const string DESCRIPTION = "Parse incoming CSV String into rows and columns.";
		public const string DISPLAY_NAME_TOOLBOX = "ZS CSV Parser Transform";
		public const string CONTACT_INFO = DISPLAY_NAME_BASE + "; " + CONTACT_INFO_DEFAULT;
		/// <summary>
		/// Gives the icon resource path, for example ICOFILE_ROOT followed by
		/// Transform.CsvParserTransform.ico; it must match the name of an embedded icon.
		/// </summary>
		public const string ICO_FILE = GlobalConsts.ICOFILE_ROOT + "Transform." + CLASSNAME + ".ico";
		/// <summary>
		/// The type name is assembly-qualified with the UI DLL reference, so the editor is loaded
		/// from that assembly and not from this one.
		/// </summary>
		public const string UI_TYPE_NAME = "TelriTor.PowerPack.Transform.CsvParserTransform.CsvParserTransformUI," + CommonGlobalConsts.UI_DLL_REFFERENCE;
		/// <summary>
		/// The component uses no connection manager, offers an error output and keeps external
		/// metadata columns.
		/// </summary>
		public static readonly bool SupportConnection = false;
		public static readonly bool SupportErrorOut = true;
		public static readonly bool SupportExternalMetadata = true;
		/// <summary>
		/// Marks the transform as asynchronous, so the base class builds outputs whose rows are
		/// separate from the input buffer rows.
		/// </summary>
		public static readonly bool IsAsyncTransform = true;
	}
	#endregion

	#region CsvParserTransform
	/// <summary>
	/// Implements CSV Parser Transform
	/// </summary>
	/// <remarks></remarks>

	[EditorBrowsable(EditorBrowsableState.Never)]
	[DtsPipelineComponent(
		DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
		Description = Consts.DESCRIPTION,
		UITypeName = Consts.UI_TYPE_NAME,
		CurrentVersion = Consts.CUR_VERSION,
		ComponentType = Consts.COMP_TYPE, IconResource = Consts.ICO_FILE)]
	public class CsvParserTransform : JsonParserBase, IParserTransform, ISupportErrorDocument
	{
		///<summary>
		///Default Constructor
		///</summary>
		/// <remarks></remarks>
		public CsvParserTransform()
			: base(Consts.CLASSNAME, Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, Consts.DISPLAY_NAME_BASE, PowerPack.Properties.Resources.JsonParserTransform_HelpPart1, PowerPack.Properties.Resources.JsonParserTransform_HelpPart2)
		{
		}
	}
	#endregion
}
