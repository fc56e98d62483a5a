// Stand-in for the SSIS assemblies (Microsoft.SqlServer.Dts.*, Microsoft.DataTransformationServices.*),
// which no registry serves. This file: Microsoft.SqlServer.Dts.Runtime.Design, the designer services
// a task editor asks its site for; only the members the project calls.
namespace Microsoft.SqlServer.Dts.Runtime.Design
{
    /// <summary>
    /// The designer's connection service (lists and creates connection managers).
    /// </summary>
    public interface IDtsConnectionService
    {
    }

    /// <summary>
    /// The designer's variable service (lists and creates variables).
    /// </summary>
    public interface IDtsVariableService
    {
    }
}
