// Stand-in for the SSIS assemblies (Microsoft.SqlServer.Dts.*, Microsoft.DataTransformationServices.*),
// which no registry serves. This file: Microsoft.SqlServer.Dts.Pipeline.Wrapper, the data flow's
// metadata interfaces (component, inputs, outputs, columns, custom properties); only the members
// the project calls; and plain objects that implement them, which the host that runs a data flow
// hands in, with the buffer manager that lays out its buffers.
using System;
using System.Collections;
using System.Linq;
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
        string Description { get; }
    }

    public interface IDTSVirtualInputColumnCollection100 : IDTSCollection100<IDTSVirtualInputColumn100>
    {
    }

    public interface IDTSVirtualInput100
    {
        string Name { get; }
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
        IDTSCustomProperty100 SetComponentProperty(string propertyName, object propertyValue);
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

    // The metadata objects themselves, as the designer keeps them for the components of a data
    // flow. Every object gets an ID unique in the process; an output column's lineage ID is its
    // ID, and an input column carries the lineage ID of the upstream column it reads.

    static class DtsIds
    {
        static int _last;

        internal static int Next() => System.Threading.Interlocked.Increment(ref _last);
    }

    /// <summary>
    /// A metadata collection: objects in order, found by index, by name or by ID.
    /// </summary>
    public class DtsCollection<T> : IDTSCollection100<T> where T : class
    {
        internal readonly System.Collections.Generic.List<T> Items = new System.Collections.Generic.List<T>();
        readonly Func<T> _create;
        readonly Func<T, int> _id;
        readonly Func<T, string> _name;

        internal DtsCollection(Func<T> create, Func<T, int> id, Func<T, string> name)
        {
            _create = create;
            _id = id;
            _name = name;
        }

        public int Count => Items.Count;

        public T this[object index]
        {
            get
            {
                if (index is string name)
                {
                    var found = Items.Find(o => _name(o) == name);
                    if (found == null) throw new System.Runtime.InteropServices.COMException("Object \"" + name + "\" was not found in the collection.", unchecked((int)0xC0010009));
                    return found;
                }
                int i = Convert.ToInt32(index);
                if (i < 0 || i >= Items.Count) throw new System.Runtime.InteropServices.COMException("Index " + i + " is out of the collection's range.", unchecked((int)0xC0010009));
                return Items[i];
            }
        }

        public T New()
        {
            var o = _create();
            Items.Add(o);
            return o;
        }

        internal T NewAt(int index)
        {
            var o = _create();
            Items.Insert(index, o);
            return o;
        }

        public void RemoveAll() => Items.Clear();

        public void RemoveObjectByID(int id) => Items.Remove(GetObjectByID(id));

        public void RemoveObjectByIndex(object index) => Items.Remove(this[index]);

        public T GetObjectByID(int id)
        {
            var o = FindObjectByID(id);
            if (o == null) throw new System.Runtime.InteropServices.COMException("No object with ID " + id + " is in the collection.", unchecked((int)0xC0010009));
            return o;
        }

        public T FindObjectByID(int id) => Items.Find(o => _id(o) == id);

        public int GetObjectIndexByID(int id) => Items.FindIndex(o => _id(o) == id);

        public IEnumerator GetEnumerator() => Items.ToArray().GetEnumerator();
    }

    public class DtsCustomPropertyCollection : DtsCollection<IDTSCustomProperty100>, IDTSCustomPropertyCollection100
    {
        public DtsCustomPropertyCollection() : base(() => new DtsCustomProperty(), o => o.ID, o => o.Name) { }
    }

    public class DtsCustomProperty : IDTSCustomProperty100
    {
        public int ID { get; } = DtsIds.Next();
        public string Name { get; set; }
        public string Description { get; set; }
        public object Value { get; set; }
        public string TypeConverter { get; set; }
        public string UITypeEditor { get; set; }
        public DTSCustomPropertyExpressionType ExpressionType { get; set; }
    }

    /// <summary>
    /// A data-flow component's metadata. Its events go to the host's Events.
    /// </summary>
    public class DtsComponentMetaData : IDTSComponentMetaData100
    {
        public DtsComponentMetaData()
        {
            InputCollection = new DtsInputCollection(this);
            OutputCollection = new DtsOutputCollection(this);
        }

        public IDTSComponentEvents100 Events { get; set; }

        public int ID { get; } = DtsIds.Next();
        public string Name { get; set; }
        public string Description { get; set; }
        public string ComponentClassID { get; set; }
        public string ContactInfo { get; set; }
        public int Version { get; set; }
        public int LocaleID { get; set; }
        public bool UsesDispositions { get; set; }
        public bool ValidateExternalMetadata { get; set; } = true;
        public DTSObjectType ObjectType => DTSObjectType.OT_COMPONENT;
        public IDTSCustomPropertyCollection100 CustomPropertyCollection { get; } = new DtsCustomPropertyCollection();
        public IDTSInputCollection100 InputCollection { get; }
        public IDTSOutputCollection100 OutputCollection { get; }
        public IDTSRuntimeConnectionCollection100 RuntimeConnectionCollection { get; } = new DtsRuntimeConnectionCollection();

        /// <summary>
        /// Every input column reads a column that its upstream output still has.
        /// </summary>
        public bool AreInputColumnsValid
        {
            get
            {
                foreach (DtsInput input in InputCollection)
                    foreach (IDTSInputColumn100 c in input.InputColumnCollection)
                        if (input.Upstream == null || FindColumn(input.Upstream, c.LineageID) == null) return false;
                return true;
            }
        }

        internal static IDTSOutputColumn100 FindColumn(IDTSOutput100 output, int lineageID)
        {
            foreach (IDTSOutputColumn100 c in output.OutputColumnCollection)
                if (c.LineageID == lineageID) return c;
            return null;
        }

        /// <summary>
        /// The design-time side of a new instance of the component class (ComponentClassID, a
        /// loaded type's full name) on this metadata, as the designer gets it.
        /// </summary>
        public CManagedComponentWrapper Instantiate()
        {
            Type type = null;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                if ((type = asm.GetType(ComponentClassID ?? "", false)) != null) break;
            if (type == null) throw new System.Runtime.InteropServices.COMException("The component class " + ComponentClassID + " is not registered.");
            var component = (Microsoft.SqlServer.Dts.Pipeline.PipelineComponent)Activator.CreateInstance(type);
            component.ComponentMetaData = this;
            return new CManagedComponentWrapperClass(component);
        }

        public string GetErrorDescription(int hResult)
        {
            return System.Runtime.InteropServices.Marshal.GetExceptionForHR(hResult)?.Message ?? ("0x" + hResult.ToString("X8"));
        }

        public void FireError(int errorCode, string subComponent, string description, string helpFile, int helpContext, out bool cancel)
        {
            cancel = false;
            Events?.FireError(errorCode, subComponent, description, helpFile, helpContext, out cancel);
        }

        public void FireWarning(int warningCode, string subComponent, string description, string helpFile, int helpContext)
        {
            Events?.FireWarning(warningCode, subComponent, description, helpFile, helpContext);
        }

        public void FireInformation(int informationCode, string subComponent, string description, string helpFile, int helpContext, ref bool fireAgain)
        {
            Events?.FireInformation(informationCode, subComponent, description, helpFile, helpContext, ref fireAgain);
        }
    }

    /// <summary>
    /// A component instance's design-time methods, called on it; the methods the managed
    /// component base leaves to the engine work on the metadata.
    /// </summary>
    public class CManagedComponentWrapperClass : CManagedComponentWrapper
    {
        readonly Microsoft.SqlServer.Dts.Pipeline.PipelineComponent _component;

        internal CManagedComponentWrapperClass(Microsoft.SqlServer.Dts.Pipeline.PipelineComponent component)
        {
            _component = component;
        }

        IDTSComponentMetaData100 Meta => _component.ComponentMetaData;

        public void ProvideComponentProperties() => _component.ProvideComponentProperties();
        public void ReinitializeMetaData() => _component.ReinitializeMetaData();
        public DTSValidationStatus Validate() => _component.Validate();
        public void DeleteOutput(int outputID) => _component.DeleteOutput(outputID);
        public void ReleaseConnections() => _component.ReleaseConnections();

        public IDTSInputColumn100 SetUsageType(int inputID, IDTSVirtualInput100 virtualInput, int lineageID, DTSUsageType usageType)
            => _component.SetUsageType(inputID, virtualInput, lineageID, usageType);

        /// <summary>
        /// DeleteOutputColumn, InsertOutputColumnAt, MapInputColumn and SetComponentProperty change
        /// the metadata directly, so a component's override of them is never called here; in SSIS
        /// the wrapper passes these calls to the component's PipelineComponent methods.
        /// </summary>
        public void DeleteOutputColumn(int outputID, int outputColumnID)
            => Meta.OutputCollection.GetObjectByID(outputID).OutputColumnCollection.RemoveObjectByID(outputColumnID);

        public IDTSOutputColumn100 InsertOutputColumnAt(int outputID, int outputColumnIndex, string name, string description)
        {
            var col = Meta.OutputCollection.GetObjectByID(outputID).OutputColumnCollection.NewAt(outputColumnIndex);
            col.Name = name;
            col.Description = description;
            return col;
        }

        public IDTSExternalMetadataColumn100 MapInputColumn(int inputID, int inputColumnID, int externalMetadataColumnID)
        {
            var input = Meta.InputCollection.GetObjectByID(inputID);
            input.InputColumnCollection.GetObjectByID(inputColumnID).ExternalMetadataColumnID = externalMetadataColumnID;
            return input.ExternalMetadataColumnCollection.GetObjectByID(externalMetadataColumnID);
        }

        public IDTSCustomProperty100 SetComponentProperty(string propertyName, object propertyValue)
        {
            var prop = Meta.CustomPropertyCollection[propertyName];
            prop.Value = propertyValue;
            return prop;
        }
    }

    public class DtsInputCollection : DtsCollection<IDTSInput100>, IDTSInputCollection100
    {
        public DtsInputCollection(IDTSComponentMetaData100 component) : base(() => new DtsInput(component), o => o.ID, o => o.Name) { }
    }

    public class DtsOutputCollection : DtsCollection<IDTSOutput100>, IDTSOutputCollection100
    {
        public DtsOutputCollection(IDTSComponentMetaData100 component) : base(() => new DtsOutput(component), o => o.ID, o => o.Name) { }
    }

    /// <summary>
    /// An input. AttachTo connects it to an upstream output (the path); its buffer is then that
    /// output's buffer and its virtual input lists that output's columns.
    /// </summary>
    public class DtsInput : IDTSInput100
    {
        public DtsInput(IDTSComponentMetaData100 component)
        {
            Component = component;
            InputColumnCollection = new DtsInputColumnCollection();
            ExternalMetadataColumnCollection = new DtsExternalMetadataColumnCollection();
        }

        public IDTSOutput100 Upstream { get; private set; }

        public void AttachTo(IDTSOutput100 upstream)
        {
            Upstream = upstream;
            ((DtsOutput)upstream).IsAttached = true;
        }

        public int ID { get; } = DtsIds.Next();
        public string Name { get; set; }
        public string Description { get; set; }
        public int Buffer => Upstream?.Buffer ?? 0;
        public bool IsAttached => Upstream != null;
        public bool HasSideEffects { get; set; }
        public DTSRowDisposition ErrorRowDisposition { get; set; }
        public DTSRowDisposition TruncationRowDisposition { get; set; }
        public IDTSComponentMetaData100 Component { get; }
        public IDTSCustomPropertyCollection100 CustomPropertyCollection { get; } = new DtsCustomPropertyCollection();
        public IDTSInputColumnCollection100 InputColumnCollection { get; }
        public IDTSExternalMetadataColumnCollection100 ExternalMetadataColumnCollection { get; }

        public IDTSVirtualInput100 GetVirtualInput() => new DtsVirtualInput(this);
    }

    public class DtsOutput : IDTSOutput100
    {
        public DtsOutput(IDTSComponentMetaData100 component)
        {
            Component = component;
            OutputColumnCollection = new DtsOutputColumnCollection();
            ExternalMetadataColumnCollection = new DtsExternalMetadataColumnCollection();
        }

        public int ID { get; } = DtsIds.Next();
        public string Name { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// An asynchronous output has a buffer of its own (numbered by the output's ID); a
        /// synchronous one shares the buffer of its input.
        /// </summary>
        public int Buffer => SynchronousInputID > 0 ? Component.InputCollection.GetObjectByID(SynchronousInputID).Buffer : ID;

        public bool IsAttached { get; set; }
        public bool IsErrorOut { get; set; }
        public bool HasSideEffects { get; set; }
        public int SynchronousInputID { get; set; }
        public int ExclusionGroup { get; set; }
        public string ErrorOrTruncationOperation { get; set; }
        public DTSRowDisposition ErrorRowDisposition { get; set; }
        public DTSRowDisposition TruncationRowDisposition { get; set; }
        public IDTSComponentMetaData100 Component { get; }
        public IDTSCustomPropertyCollection100 CustomPropertyCollection { get; } = new DtsCustomPropertyCollection();
        public IDTSOutputColumnCollection100 OutputColumnCollection { get; }
        public IDTSExternalMetadataColumnCollection100 ExternalMetadataColumnCollection { get; }
    }

    public class DtsInputColumnCollection : DtsCollection<IDTSInputColumn100>, IDTSInputColumnCollection100
    {
        public DtsInputColumnCollection() : base(() => new DtsInputColumn(), o => o.ID, o => o.Name) { }

        public IDTSInputColumn100 GetInputColumnByLineageID(int lineageID)
        {
            var c = Items.Find(o => o.LineageID == lineageID);
            if (c == null) throw new System.Runtime.InteropServices.COMException("No input column has lineage ID " + lineageID + ".", unchecked((int)0xC0010009));
            return c;
        }
    }

    /// <summary>
    /// An input column: the upstream column it reads (lineage ID, name and type copied from it).
    /// </summary>
    public class DtsInputColumn : IDTSInputColumn100
    {
        public int ID { get; } = DtsIds.Next();
        public string Name { get; set; }
        public string Description { get; set; }
        public int LineageID { get; set; }
        public int MappedColumnID { get; set; }
        public int ExternalMetadataColumnID { get; set; }
        public DTSUsageType UsageType { get; set; }
        public DataType DataType { get; set; }
        public int Length { get; set; }
        public int Precision { get; set; }
        public int Scale { get; set; }
        public int CodePage { get; set; }
        public DTSRowDisposition ErrorRowDisposition { get; set; }
        public DTSRowDisposition TruncationRowDisposition { get; set; }
        public IDTSCustomPropertyCollection100 CustomPropertyCollection { get; } = new DtsCustomPropertyCollection();
    }

    public class DtsOutputColumnCollection : DtsCollection<IDTSOutputColumn100>, IDTSOutputColumnCollection100
    {
        public DtsOutputColumnCollection() : base(() => new DtsOutputColumn(), o => o.ID, o => o.Name) { }

        IDTSOutputColumn100 IDTSOutputColumnCollection100.NewAt(int index) => NewAt(index);
    }

    public class DtsOutputColumn : IDTSOutputColumn100
    {
        public DtsOutputColumn()
        {
            ID = DtsIds.Next();
        }

        public int ID { get; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int LineageID => ID;
        public int MappedColumnID { get; set; }
        public int ExternalMetadataColumnID { get; set; }
        public int SpecialFlags { get; set; }
        public DataType DataType { get; private set; }
        public int Length { get; private set; }
        public int Precision { get; private set; }
        public int Scale { get; private set; }
        public int CodePage { get; private set; }
        public DTSRowDisposition ErrorRowDisposition { get; set; }
        public DTSRowDisposition TruncationRowDisposition { get; set; }
        public IDTSCustomPropertyCollection100 CustomPropertyCollection { get; } = new DtsCustomPropertyCollection();

        public void SetDataTypeProperties(DataType dataType, int length, int precision, int scale, int codePage)
        {
            DataType = dataType;
            Length = length;
            Precision = precision;
            Scale = scale;
            CodePage = codePage;
        }
    }

    public class DtsExternalMetadataColumnCollection : DtsCollection<IDTSExternalMetadataColumn100>, IDTSExternalMetadataColumnCollection100
    {
        public DtsExternalMetadataColumnCollection() : base(() => new DtsExternalMetadataColumn(), o => o.ID, o => o.Name) { }

        public bool IsUsed { get; set; }
    }

    public class DtsExternalMetadataColumn : IDTSExternalMetadataColumn100
    {
        public int ID { get; } = DtsIds.Next();
        public string Name { get; set; }
        public string Description { get; set; }
        public DataType DataType { get; set; }
        public int Length { get; set; }
        public int Precision { get; set; }
        public int Scale { get; set; }
        public int CodePage { get; set; }
        public IDTSCustomPropertyCollection100 CustomPropertyCollection { get; } = new DtsCustomPropertyCollection();
    }

    /// <summary>
    /// The columns an input can read: those of the upstream output, each marked with its usage
    /// (ignored unless an input column reads it).
    /// </summary>
    public class DtsVirtualInput : IDTSVirtualInput100
    {
        readonly DtsInput _input;

        public DtsVirtualInput(DtsInput input)
        {
            _input = input;
        }

        public string Name => _input.Name;

        public IDTSVirtualInputColumnCollection100 VirtualInputColumnCollection
        {
            get
            {
                var cols = new DtsVirtualInputColumnCollection();
                if (_input.Upstream != null)
                    foreach (IDTSOutputColumn100 c in _input.Upstream.OutputColumnCollection)
                    {
                        var used = _input.InputColumnCollection.Cast<IDTSInputColumn100>().FirstOrDefault(i => i.LineageID == c.LineageID);
                        cols.Items.Add(new DtsVirtualInputColumn(c, _input.Upstream.Component.Name, used?.UsageType ?? DTSUsageType.UT_IGNORED));
                    }
                return cols;
            }
        }

        /// <summary>
        /// Adds (or updates) the input column that reads the upstream column, or removes it for
        /// UT_IGNORED; gives the input column's index, or -1.
        /// </summary>
        public int SetUsageType(int lineageID, DTSUsageType usageType)
        {
            var cols = (DtsInputColumnCollection)_input.InputColumnCollection;
            var existing = (DtsInputColumn)cols.Items.Find(i => i.LineageID == lineageID);
            if (usageType == DTSUsageType.UT_IGNORED)
            {
                if (existing != null) cols.Items.Remove(existing);
                return -1;
            }
            var src = _input.Upstream == null ? null : DtsComponentMetaData.FindColumn(_input.Upstream, lineageID);
            if (src == null) throw new System.Runtime.InteropServices.COMException("No upstream column has lineage ID " + lineageID + ".", unchecked((int)0xC0010009));
            var col = existing ?? (DtsInputColumn)cols.New();
            col.Name = src.Name;
            col.LineageID = lineageID;
            col.UsageType = usageType;
            col.DataType = src.DataType;
            col.Length = src.Length;
            col.Precision = src.Precision;
            col.Scale = src.Scale;
            col.CodePage = src.CodePage;
            return cols.Items.IndexOf(col);
        }
    }

    public class DtsVirtualInputColumnCollection : DtsCollection<IDTSVirtualInputColumn100>, IDTSVirtualInputColumnCollection100
    {
        public DtsVirtualInputColumnCollection() : base(() => throw new NotSupportedException("Virtual input columns come from the upstream output."), o => o.ID, o => o.Name) { }
    }

    public class DtsVirtualInputColumn : IDTSVirtualInputColumn100
    {
        internal DtsVirtualInputColumn(IDTSOutputColumn100 column, string upstreamComponent, DTSUsageType usageType)
        {
            ID = column.ID;
            Name = column.Name;
            LineageID = column.LineageID;
            DataType = column.DataType;
            Length = column.Length;
            Precision = column.Precision;
            Scale = column.Scale;
            CodePage = column.CodePage;
            Description = column.Description;
            UpstreamComponentName = upstreamComponent;
            UsageType = usageType;
        }

        public int ID { get; }
        public string Name { get; }
        public string UpstreamComponentName { get; }
        public string SourceComponent => UpstreamComponentName;
        public int LineageID { get; }
        public DTSUsageType UsageType { get; }
        public DataType DataType { get; }
        public int Length { get; }
        public int Precision { get; }
        public int Scale { get; }
        public int CodePage { get; }
        public string Description { get; }
    }

    public class DtsRuntimeConnectionCollection : DtsCollection<IDTSRuntimeConnection100>, IDTSRuntimeConnectionCollection100
    {
        public DtsRuntimeConnectionCollection() : base(() => new DtsRuntimeConnection(), o => o.ID, o => o.Name) { }
    }

    public class DtsRuntimeConnection : IDTSRuntimeConnection100
    {
        public int ID { get; } = DtsIds.Next();
        public string Name { get; set; }
        public string Description { get; set; }
        public string ConnectionManagerID { get; set; }
        public IDTSConnectionManager100 ConnectionManager { get; set; }
    }

    /// <summary>
    /// The buffers of a data flow. A buffer is numbered by the asynchronous output that fills it
    /// and holds that output's columns, then those of the synchronous outputs that share it (an
    /// error output of a downstream component), in the order of the components.
    /// </summary>
    public class DtsBufferManager : IDTSBufferManager100
    {
        readonly System.Collections.Generic.IEnumerable<IDTSComponentMetaData100> _components;

        public DtsBufferManager(System.Collections.Generic.IEnumerable<IDTSComponentMetaData100> components)
        {
            _components = components;
        }

        public System.Collections.Generic.List<IDTSOutputColumn100> GetColumns(int buffer)
        {
            var cols = new System.Collections.Generic.List<IDTSOutputColumn100>();
            foreach (var comp in _components)
                foreach (IDTSOutput100 o in comp.OutputCollection)
                    if (o.ID == buffer)
                        cols.InsertRange(0, o.OutputColumnCollection.Cast<IDTSOutputColumn100>());
                    else if (o.SynchronousInputID > 0 && o.Buffer == buffer)
                        cols.AddRange(o.OutputColumnCollection.Cast<IDTSOutputColumn100>());
            return cols;
        }

        public int FindColumnByLineageID(int buffer, int lineageID)
        {
            int i = GetColumns(buffer).FindIndex(c => c.LineageID == lineageID);
            if (i < 0) throw new System.Runtime.InteropServices.COMException("No column with lineage ID " + lineageID + " is in buffer " + buffer + ".", unchecked((int)0xC0047022));
            return i;
        }

        /// <summary>
        /// An empty buffer with the buffer's columns.
        /// </summary>
        public PipelineBuffer CreateBuffer(int buffer)
        {
            var cols = GetColumns(buffer);
            return new PipelineBuffer(cols.Select(c => c.DataType).ToArray(), cols.Select(c => c.Length).ToArray());
        }
    }
}
