/*
 * Reads data from Amazon DynamoDB through the same NoSQL base as the destination. It registers the
 * same kinds of property callbacks, checks source licenses before base pre-execution, and
 * implements ISupportJsonConvert as a pass-through.
 */
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common;
using TelriTor.Common.NoSql;

namespace TelriTor.PowerPack.Adapter.AmazonDynamoDBSource
{
	[DtsPipelineComponent(DisplayName = Consts.DISPLAY_NAME_TOOLBOX, Description = Consts.DESCRIPTION, UITypeName = Consts.UI_TYPE_NAME, CurrentVersion = Consts.CUR_VERSION, ComponentType = Consts.COMP_TYPE, IconResource = Consts.ICO_FILE)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class AmazonDynamoDBSource : NoSQLSourceDestBase, ISupportJsonConvert
	{
		public AmazonDynamoDBSource()
			: base(Consts.CLASSNAME, Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, NoSQLType.AmazonDynamoDb)
		{ }

		public override void ProvideComponentProperties()
		{
			// The callbacks are handed to the base, which creates the inputs, outputs, custom
			// properties and a runtime connection of the NoSQL type.
			ProvideComponentProperties(Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.HELP_URL, CreateInputs, CreateOutputs, ()
											=> CreateCustomProperties(null), () =>
			{
				CreateRuntimeConnections(NoSQLRuntimeConnection.CONNTYPE, Consts.PROP_RUNTIMECONNECTION_DESC);
			});
		}

		public override void PreExecute()
		{
			// The DynamoDB source license replaces the destination license that the destination
			// component checks.
			CheckLicenseDts(false, GetLicenseTypes(LicenseType.SOURCE_JSON, LicenseType.SOURCE_DYNAMODB, LicenseType.CLOUD_AMZ_NOSQL));
			base.PreExecute();
		}

		/// <summary>
		/// The document is returned unchanged, so text that reaches here is passed on as JSON
		/// without conversion, and null stays null.
		/// </summary>
		public string GetJson(string doc)
		{
			return doc;
		}
	}
}
