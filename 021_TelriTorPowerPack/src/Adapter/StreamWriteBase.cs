/*
 * Declares a pipeline component base that only forwards its constructor arguments to
 * PipelineComponentBase, with connectionOptional defaulting to true, and whose PostExecute just
 * calls the base.
 */
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using TelriTor.PowerPack.Common;
using ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType;

namespace TelriTor.PowerPack.Adapter
{
	public class StreamWriteBase : PipelineComponentBase
	{
		protected StreamWriteBase(string className, ComponentType componentType, bool supportErrorOutput,
			bool supportConnection, bool supportExternalMetadata, bool isAsyncTransform, bool connectionOptional=true) :
			base(className, componentType, supportErrorOutput, supportConnection, supportExternalMetadata,
				isAsyncTransform, connectionOptional)
		{
		}

		public override void PostExecute()
		{
			base.PostExecute();
		}
	}
}
