/*
 * Writes rows to Amazon DynamoDB through the NoSQL source/destination base, created with the
 * AmazonDynamoDb type. The constructor installs a delegate that works out required columns from a
 * table name or query. ProvideComponentProperties hands the base callbacks that create inputs,
 * outputs, custom properties and a runtime connection. The ISupportDocLoad members name the
 * raw-document port that takes whole JSON documents.
 */
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.Common.NoSql;
using TelriTor.Common.Parser.Query;

namespace TelriTor.PowerPack.Adapter.AmazonDynamoDBDestination
{
	[DtsPipelineComponent(DisplayName = Consts.DISPLAY_NAME_TOOLBOX, Description = Consts.DESCRIPTION, CurrentVersion = Consts.CUR_VERSION, ComponentType = Consts.COMP_TYPE, IconResource = Consts.ICO_FILE, UITypeName = Consts.UI_TYPE_NAME)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class AmazonDynamoDBDestination : NoSQLSourceDestBase, ISupportDocLoad, ISupportMultiThreads, ISupportDelete, ISupportUpdate, ISupportDestinationOperation, ISupportRowByRowOnBatchFail
		, ISupportRequestDelay
	{
		public AmazonDynamoDBDestination()
			: base(Consts.CLASSNAME, Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, NoSQLType.AmazonDynamoDb)
		{
			// The delegate gets a context e and text s, which is either a table name or a query.
			GetRequiredNoSQLColumns = (e, s) =>
										{
											QuerySpecs qs = new QuerySpecs(s);
											// Only query text is parsed; the lambda then reads
											// TableName in both cases.
											if (qs.IsQuery) qs.ParseQuery(ParserType.DotNetTokenizer);
											// When no connection is supplied, properties and
											// context are loaded first and that context is used.
											if (e == null) { LoadPropsAndInitContext(); e = Context; }
											// If no context could be loaded, callers get null
											// instead of a column list and must allow for it.
											if (e == null) return null;
											return e.GetRequiredColumns(qs.TableName);
										};
		}
		public override void ProvideComponentProperties()
		{
			// The runtime connection type comes from NoSQLRuntimeConnection.CONNTYPE, and only the
			// description text comes from this component's Consts.
			ProvideComponentProperties(Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.HELP_URL, CreateInputs, CreateOutputs, () => CreateCustomProperties(null)
										, () => { CreateRuntimeConnections(NoSQLRuntimeConnection.CONNTYPE, Consts.PROP_RUNTIMECONNECTION_DESC); });
		}

		public override void PreExecute()
		{
			// Three license types are checked: JSON source, DynamoDB destination and Amazon NoSQL
			// cloud.
			CheckLicenseDts(false, GetLicenseTypes(LicenseType.SOURCE_JSON, LicenseType.DESTINATION_DYNAMODB, LicenseType.CLOUD_AMZ_NOSQL));
			base.PreExecute();
		}
		/// <summary>
		/// The port name is the base class's COL_RAW_DOCUMENT column, and its description explains
		/// that mapping it overrides every other mapping.
		/// </summary>
		public string PortName { get { return COL_RAW_DOCUMENT; } }
		public string PortDescription { get { return Consts.COL_RAW_DOCUMENT_DESC; } }
		public string ColumnPatternToAdd { get; private set; }
	}
}
