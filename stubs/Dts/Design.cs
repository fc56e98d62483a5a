// Stand-in for the SSIS assemblies (Microsoft.SqlServer.Dts.*, Microsoft.DataTransformationServices.*),
// which no registry serves. This file: Microsoft.SqlServer.Dts.Design; only the members the project
// calls.
namespace Microsoft.SqlServer.Dts.Design
{
    /// <summary>
    /// The designer service that collects a component's validation errors and warnings.
    /// </summary>
    public interface IErrorCollectionService
    {
        /// <summary>
        /// The errors and warnings collected, as messages.
        /// </summary>
        System.Collections.ICollection GetErrors();

        /// <summary>
        /// All collected messages in one text.
        /// </summary>
        string GetErrorMessage();

        void ClearErrors();
    }
}
