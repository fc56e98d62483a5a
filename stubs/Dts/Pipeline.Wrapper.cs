// Stand-in for the SSIS assemblies (Microsoft.SqlServer.Dts.*, Microsoft.DataTransformationServices.*),
// which no registry serves. This file: Microsoft.SqlServer.Dts.Pipeline.Wrapper, the data flow's
// metadata interfaces (component, inputs, outputs, columns, custom properties); only the members
// the project calls. The host that runs a data flow hands in objects that implement them.
using System;
using System.Collections;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;

namespace Microsoft.SqlServer.Dts.Pipeline.Wrapper
{
    /// <summary>
    /// The members every metadata collection has (objects are found by index, name or ID).
    /// </summary>
    public interface IDTSCollection100<T> : IEnumerable
    {
        int Count { get; }
        T this[object index] { get; }
        T New();
        void RemoveAll();
        void RemoveObjectByID(int id);
        void RemoveObjectByIndex(object index);
        T GetObjectByID(int id);
        T FindObjectByID(int id);
        int GetObjectIndexByID(int id);
    }

    public interface IDTSComponentMetaData100 : IDTSComponentEvents100
    {
        int ID { get; }
        string Name { get; set; }
        string Description { get; set; }
        string ComponentClassID { get; set; }
        string ContactInfo { get; set; }
        int Version { get; set; }
        int LocaleID { get; set; }
        bool UsesDispositions { get; set; }
        bool ValidateExternalMetadata { get; set; }
        bool AreInputColumnsValid { get; }
        DTSObjectType ObjectType { get; }
        IDTSCustomPropertyCollection100 CustomPropertyCollection { get; }
        IDTSInputCollection100 InputCollection { get; }
        IDTSOutputCollection100 OutputCollection { get; }
        IDTSRuntimeConnectionCollection100 RuntimeConnectionCollection { get; }
        CManagedComponentWrapper Instantiate();
        string GetErrorDescription(int hResult);
    }

    public interface IDTSComponentMetaDataCollection100 : IDTSCollection100<IDTSComponentMetaData100>
    {
    }

    public interface IDTSInput100
    {
        int ID { get; }
        string Name { get; set; }
        string Description { get; set; }
        int Buffer { get; }
        bool IsAttached { get; }
        bool HasSideEffects { get; set; }
        DTSRowDisposition ErrorRowDisposition { get; set; }
        DTSRowDisposition TruncationRowDisposition { get; set; }
        IDTSComponentMetaData100 Component { get; }
        IDTSCustomPropertyCollection100 CustomPropertyCollection { get; }
        IDTSInputColumnCollection100 InputColumnCollection { get; }
        IDTSExternalMetadataColumnCollection100 ExternalMetadataColumnCollection { get; }
        IDTSVirtualInput100 GetVirtualInput();
    }

    public interface IDTSInputCollection100 : IDTSCollection100<IDTSInput100>
    {
    }

    public interface IDTSOutput100
    {
        int ID { get; }
        string Name { get; set; }
        string Description { get; set; }
        int Buffer { get; }
        bool IsAttached { get; }
        bool IsErrorOut { get; set; }
        bool HasSideEffects { get; set; }
        int SynchronousInputID { get; set; }
        int ExclusionGroup { get; set; }
        string ErrorOrTruncationOperation { get; set; }
        DTSRowDisposition ErrorRowDisposition { get; set; }
        DTSRowDisposition TruncationRowDisposition { get; set; }
        IDTSComponentMetaData100 Component { get; }
        IDTSCustomPropertyCollection100 CustomPropertyCollection { get; }
        IDTSOutputColumnCollection100 OutputColumnCollection { get; }
        IDTSExternalMetadataColumnCollection100 ExternalMetadataColumnCollection { get; }
    }

    public interface IDTSOutputCollection100 : IDTSCollection100<IDTSOutput100>
    {
    }

    public interface IDTSInputColumn100
    {
        int ID { get; }
        string Name { get; set; }
        string Description { get; set; }
        int LineageID { get; }
        int MappedColumnID { get; set; }
        int ExternalMetadataColumnID { get; set; }
        DTSUsageType UsageType { get; }
        DataType DataType { get; }
        int Length { get; }
        int Precision { get; }
        int Scale { get; }
        int CodePage { get; }
        DTSRowDisposition ErrorRowDisposition { get; set; }
        DTSRowDisposition TruncationRowDisposition { get; set; }
        IDTSCustomPropertyCollection100 CustomPropertyCollection { get; }
    }

    public interface IDTSInputColumnCollection100 : IDTSCollection100<IDTSInputColumn100>
    {
        IDTSInputColumn100 GetInputColumnByLineageID(int lineageID);
    }

    public interface IDTSOutputColumn100
    {
        int ID { get; }
        string Name { get; set; }
        string Description { get; set; }
        int LineageID { get; }
        int MappedColumnID { get; set; }
        int ExternalMetadataColumnID { get; set; }
        int SpecialFlags { get; set; }
        DataType DataType { get; }
        int Length { get; }
        int Precision { get; }
        int Scale { get; }
        int CodePage { get; }
        DTSRowDisposition ErrorRowDisposition { get; set; }
        DTSRowDisposition TruncationRowDisposition { get; set; }
        IDTSCustomPropertyCollection100 CustomPropertyCollection { get; }
        void SetDataTypeProperties(DataType dataType, int length, int precision, int scale, int codePage);
    }

    public interface IDTSOutputColumnCollection100 : IDTSCollection100<IDTSOutputColumn100>
    {
        IDTSOutputColumn100 NewAt(int index);
    }

    public interface IDTSExternalMetadataColumn100
    {
        int ID { get; }
        string Name { get; set; }
        string Description { get; set; }
        DataType DataType { get; set; }
        int Length { get; set; }
        int Precision { get; set; }
        int Scale { get; set; }
        int CodePage { get; set; }
        IDTSCustomPropertyCollection100 CustomPropertyCollection { get; }
    }

    public interface IDTSExternalMetadataColumnCollection100 : IDTSCollection100<IDTSExternalMetadataColumn100>
    {
        bool IsUsed { get; set; }
    }

    public interface IDTSVirtualInputColumn100
    {
        int ID { get; }
        string Name { get; }
        string UpstreamComponentName { get; }
        string SourceComponent { get; }
        int LineageID { get; }
        DTSUsageType UsageType { get; }
        DataType DataType { get; }
        int Length { get; }
        int Precision { get; }
        int Scale { get; }
        int CodePage { get; }
    }

    public interface IDTSVirtualInputColumnCollection100 : IDTSCollection100<IDTSVirtualInputColumn100>
    {
    }

    public interface IDTSVirtualInput100
    {
        IDTSVirtualInputColumnCollection100 VirtualInputColumnCollection { get; }
        int SetUsageType(int lineageID, DTSUsageType usageType);
    }

    public interface IDTSCustomProperty100
    {
        int ID { get; }
        string Name { get; set; }
        string Description { get; set; }
        object Value { get; set; }
        string TypeConverter { get; set; }
        string UITypeEditor { get; set; }
        DTSCustomPropertyExpressionType ExpressionType { get; set; }
    }

    public interface IDTSCustomPropertyCollection100 : IDTSCollection100<IDTSCustomProperty100>
    {
    }

    public interface IDTSRuntimeConnection100
    {
        int ID { get; }
        string Name { get; set; }
        string Description { get; set; }
        string ConnectionManagerID { get; set; }
        IDTSConnectionManager100 ConnectionManager { get; set; }
    }

    public interface IDTSRuntimeConnectionCollection100 : IDTSCollection100<IDTSRuntimeConnection100>
    {
    }

    /// <summary>
    /// The design-time side of a component, as the designer calls it through the engine.
    /// </summary>
    public interface IDTSDesigntimeComponent100
    {
        void ProvideComponentProperties();
        void ReinitializeMetaData();
        DTSValidationStatus Validate();
        void DeleteOutput(int outputID);
        void DeleteOutputColumn(int outputID, int outputColumnID);
        IDTSOutputColumn100 InsertOutputColumnAt(int outputID, int outputColumnIndex, string name, string description);
        IDTSInputColumn100 SetUsageType(int inputID, IDTSVirtualInput100 virtualInput, int lineageID, DTSUsageType usageType);
        IDTSExternalMetadataColumn100 MapInputColumn(int inputID, int inputColumnID, int externalMetadataColumnID);
        void ReleaseConnections();
    }

    public interface CManagedComponentWrapper : IDTSDesigntimeComponent100
    {
    }

    /// <summary>
    /// Finds columns in the run-time buffers.
    /// </summary>
    public interface IDTSBufferManager100
    {
        int FindColumnByLineageID(int buffer, int lineageID);
    }

    /// <summary>
    /// A data-flow task's pipeline.
    /// </summary>
    public interface MainPipe
    {
        IDTSComponentMetaDataCollection100 ComponentMetaDataCollection { get; }
    }

    public enum DTSValidationStatus { VS_ISVALID = 0, VS_ISBROKEN = 1, VS_NEEDSNEWMETADATA = 2, VS_ISCORRUPT = 3 }
    public enum DTSUsageType { UT_READONLY = 0, UT_READWRITE = 1, UT_IGNORED = 2 }
    public enum DTSRowDisposition { RD_NotUsed = 0, RD_IgnoreFailure = 1, RD_RedirectRow = 2, RD_FailComponent = 3 }
    public enum DTSInsertPlacement { IP_BEFORE = 0, IP_AFTER = 1 }
    public enum DTSCustomPropertyExpressionType { CPET_NONE = 0, CPET_NOTIFY = 1 }
    public enum DTSObjectType { OT_COMPONENT = 2, OT_INPUT = 3, OT_OUTPUT = 4, OT_INPUTCOLUMN = 5, OT_OUTPUTCOLUMN = 6, OT_EXTERNALMETADATACOLUMN = 7 }
}
