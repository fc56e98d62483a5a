// Stand-in for the SSIS assemblies (Microsoft.SqlServer.Dts.*, Microsoft.DataTransformationServices.*),
// which no registry serves. This file: the namespace Microsoft.SqlServer.Dts.Pipeline.VSHelper, which
// an editor (CsvParserTransformUI) names in a using and calls nothing of. A namespace stands in an
// assembly only through a type, so it holds one empty internal class.
namespace Microsoft.SqlServer.Dts.Pipeline.VSHelper
{
    internal static class NamespaceHolder
    {
    }
}
