// Stand-in for the SSIS assemblies (Microsoft.SqlServer.Dts.*, Microsoft.DataTransformationServices.*),
// which no registry serves. This file: Microsoft.SqlServer.Dts.Pipeline, the data flow's managed
// component base and row buffers; only the members the project calls. A buffer holds its rows in
// memory; the component base works on the metadata the host hands it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.SqlServer.Dts.ManagedMsg;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;

namespace Microsoft.SqlServer.Dts.Pipeline
{
    /// <summary>
    /// Kind of a data-flow component. Source and Destination are the names the project also uses
    /// for SourceAdapter and DestinationAdapter.
    /// </summary>
    public enum ComponentType
    {
        SourceAdapter = 0,
        DestinationAdapter = 1,
        Transform = 2,
        Source = SourceAdapter,
        Destination = DestinationAdapter
    }

    /// <summary>
    /// Marks a class as a data-flow component and names its editor.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DtsPipelineComponentAttribute : Attribute
    {
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public ComponentType ComponentType { get; set; }
        public string UITypeName { get; set; }
        public string IconResource { get; set; }
        public int CurrentVersion { get; set; }
        public string ContactInfo { get; set; }
    }

    /// <summary>
    /// A value does not fit the column (too long, out of range).
    /// </summary>
    public class DoesNotFitBufferException : COMException
    {
        public DoesNotFitBufferException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// A null column was read with a typed getter.
    /// </summary>
    public class ColumnIsNullException : COMException
    {
        public ColumnIsNullException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// The buffer has no current row.
    /// </summary>
    public class NoCurrentRowException : COMException
    {
        public NoCurrentRowException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Thrown by the design-time methods of a component with the HRESULT of the refusal.
    /// </summary>
    public class PipelineComponentHResultException : COMException
    {
        public PipelineComponentHResultException(int hResult) : base("0x" + hResult.ToString("X8"), hResult)
        {
        }

        public PipelineComponentHResultException(string message, int hResult) : base(message, hResult)
        {
        }
    }

    /// <summary>
    /// Type and size of a buffer column.
    /// </summary>
    public class BufferColumn
    {
        public DataType DataType { get; internal set; }
        public int MaxLength { get; internal set; }
    }

    /// <summary>
    /// A long-data (text, image) column's value.
    /// </summary>
    public class BlobColumn
    {
        readonly byte[] _data;

        internal BlobColumn(byte[] data)
        {
            _data = data;
        }

        public bool IsNull => _data == null;

        public uint Length => (uint)(_data?.Length ?? 0);

        public byte[] GetBlobData(int offset, int count)
        {
            if (_data == null) throw new ColumnIsNullException("The column is null.");
            var ret = new byte[Math.Min(count, _data.Length - offset)];
            Array.Copy(_data, offset, ret, 0, ret.Length);
            return ret;
        }
    }

    /// <summary>
    /// Rows of a data flow, held in memory; each column has a DataType. The indexer and the typed
    /// setters work on the current row; a value is checked against its column's type.
    /// </summary>
    public class PipelineBuffer
    {
        readonly DataType[] _types;
        readonly int[] _lengths;
        readonly List<object[]> _rows = new List<object[]>();
        readonly List<int> _direct = new List<int>();
        int _current = -1;

        public PipelineBuffer(DataType[] columnTypes, int[] columnLengths = null)
        {
            _types = columnTypes;
            _lengths = columnLengths ?? new int[columnTypes.Length];
        }

        public int RowCount => _rows.Count;

        public int ColumnCount => _types.Length;

        /// <summary>
        /// Set by the component that fills the buffer once it has added its last row.
        /// </summary>
        public bool EndOfRowset { get; private set; }

        public void SetEndOfRowset() => EndOfRowset = true;

        public int CurrentRow
        {
            get { return _current; }
            set { _current = value; }
        }


        public void AddRow()
        {
            _rows.Add(new object[_types.Length]);
            _direct.Add(-1);
            _current = _rows.Count - 1;
        }

        /// <summary>
        /// Removes the current row; the row before it becomes current.
        /// </summary>
        public void RemoveRow()
        {
            _ = Row; // throws when there is no current row
            _rows.RemoveAt(_current);
            _direct.RemoveAt(_current);
            _current--;
        }

        public bool NextRow()
        {
            if (_current + 1 >= _rows.Count) return false;
            _current++;
            return true;
        }

        public void DirectRow(int outputID)
        {
            _direct[_current] = outputID;
        }

        /// <summary>
        /// The output a row was directed to (DirectRow or an error row), -1 when none.
        /// </summary>
        public int DirectedTo(int row) => _direct[row];

        public void DirectErrorRow(int outputID, int errorCode, int errorColumn)
        {
            SetErrorInfo(outputID, errorCode, errorColumn);
        }

        /// <summary>
        /// Sends the current row to the error output with the error code and column.
        /// </summary>
        public void SetErrorInfo(int outputID, int errorCode, int errorColumn)
        {
            _direct[_current] = outputID;
        }

        public BufferColumn GetColumnInfo(int columnIndex)
        {
            return new BufferColumn { DataType = _types[columnIndex], MaxLength = _lengths[columnIndex] };
        }

        public object this[int columnIndex]
        {
            get
            {
                var v = Row[columnIndex];
                if (v is byte[] b && IsBlob(columnIndex)) return new BlobColumn(b);
                return v;
            }
            set { Set(columnIndex, value); }
        }

        object[] Row
        {
            get
            {
                if (_current < 0 || _current >= _rows.Count) throw new NoCurrentRowException("There is no current row in the buffer.");
                return _rows[_current];
            }
        }

        bool IsBlob(int col) => _types[col] == DataType.DT_TEXT || _types[col] == DataType.DT_NTEXT || _types[col] == DataType.DT_IMAGE;

        public void SetNull(int columnIndex) => Row[columnIndex] = null;

        public void SetString(int columnIndex, string value) => Set(columnIndex, value);
        public void SetBoolean(int columnIndex, bool value) => Set(columnIndex, value);
        public void SetByte(int columnIndex, byte value) => Set(columnIndex, value);
        public void SetSByte(int columnIndex, sbyte value) => Set(columnIndex, value);
        public void SetInt16(int columnIndex, short value) => Set(columnIndex, value);
        public void SetInt32(int columnIndex, int value) => Set(columnIndex, value);
        public void SetInt64(int columnIndex, long value) => Set(columnIndex, value);
        public void SetUInt16(int columnIndex, ushort value) => Set(columnIndex, value);
        public void SetUInt32(int columnIndex, uint value) => Set(columnIndex, value);
        public void SetUInt64(int columnIndex, ulong value) => Set(columnIndex, value);
        public void SetSingle(int columnIndex, float value) => Set(columnIndex, value);
        public void SetDouble(int columnIndex, double value) => Set(columnIndex, value);
        public void SetDecimal(int columnIndex, decimal value) => Set(columnIndex, value);
        public void SetGuid(int columnIndex, Guid value) => Set(columnIndex, value);
        public void SetDate(int columnIndex, DateTime value) => Set(columnIndex, value);
        public void SetDateTime(int columnIndex, DateTime value) => Set(columnIndex, value);
        public void SetDateTimeOffset(int columnIndex, DateTimeOffset value) => Set(columnIndex, value);
        public void SetTime(int columnIndex, TimeSpan value) => Set(columnIndex, value);
        public void SetBytes(int columnIndex, byte[] value) => Set(columnIndex, value);

        public void AddBlobData(int columnIndex, byte[] data)
        {
            var old = Row[columnIndex] as byte[] ?? new byte[0];
            Row[columnIndex] = old.Concat(data).ToArray();
        }

        public byte[] GetBytes(int columnIndex)
        {
            var v = Row[columnIndex];
            if (v == null) throw new ColumnIsNullException("The column is null.");
            return (byte[])v;
        }

        void Set(int col, object value)
        {
            if (value == null) { Row[col] = null; return; }
            object v;
            try
            {
                v = Convert(_types[col], value);
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException)
            {
                throw new FormatException("The value could not be converted to the column's type " + _types[col] + ".", ex);
            }
            catch (OverflowException ex)
            {
                throw new DoesNotFitBufferException("The value is too large to fit in the column data area of the buffer. " + ex.Message);
            }
            if (v is string s && _lengths[col] > 0 && s.Length > _lengths[col])
                throw new DoesNotFitBufferException("The value is too large to fit in the column data area of the buffer.");
            Row[col] = v;
        }

        static object Convert(DataType type, object value)
        {
            var inv = System.Globalization.CultureInfo.InvariantCulture;
            switch (type)
            {
                case DataType.DT_WSTR:
                case DataType.DT_STR: return System.Convert.ToString(value, inv);
                case DataType.DT_BOOL: return System.Convert.ToBoolean(value, inv);
                case DataType.DT_I1: return System.Convert.ToSByte(value, inv);
                case DataType.DT_I2: return System.Convert.ToInt16(value, inv);
                case DataType.DT_I4: return System.Convert.ToInt32(value, inv);
                case DataType.DT_I8: return System.Convert.ToInt64(value, inv);
                case DataType.DT_UI1: return System.Convert.ToByte(value, inv);
                case DataType.DT_UI2: return System.Convert.ToUInt16(value, inv);
                case DataType.DT_UI4: return System.Convert.ToUInt32(value, inv);
                case DataType.DT_UI8: return System.Convert.ToUInt64(value, inv);
                case DataType.DT_R4: return System.Convert.ToSingle(value, inv);
                case DataType.DT_R8: return System.Convert.ToDouble(value, inv);
                case DataType.DT_CY:
                case DataType.DT_DECIMAL:
                case DataType.DT_NUMERIC: return System.Convert.ToDecimal(value, inv);
                case DataType.DT_GUID: return value is Guid ? value : new Guid(System.Convert.ToString(value, inv));
                case DataType.DT_DATE:
                case DataType.DT_DBDATE:
                case DataType.DT_DBTIMESTAMP:
                case DataType.DT_DBTIMESTAMP2: return value is DateTimeOffset o ? o.DateTime : System.Convert.ToDateTime(value, inv);
                case DataType.DT_DBTIMESTAMPOFFSET: return value is DateTimeOffset ? value : new DateTimeOffset(System.Convert.ToDateTime(value, inv));
                case DataType.DT_DBTIME:
                case DataType.DT_DBTIME2: return value is TimeSpan ? value : TimeSpan.Parse(System.Convert.ToString(value, inv), inv);
                case DataType.DT_NTEXT: return value is string s ? System.Text.Encoding.Unicode.GetBytes(s) : value;
                case DataType.DT_TEXT: return value is string t ? System.Text.Encoding.GetEncoding(System.Globalization.CultureInfo.CurrentCulture.TextInfo.ANSICodePage).GetBytes(t) : value;
            }
            return value;
        }
    }

    /// <summary>
    /// Base of a managed data-flow component. The host sets ComponentMetaData (and, while the
    /// flow runs, BufferManager and VariableDispenser) and calls the design-time and run-time
    /// methods; the base implementations do the engine's default work on the metadata.
    /// </summary>
    public class PipelineComponent
    {
        IDTSComponentMetaData100 _meta;

        public IDTSComponentMetaData100 ComponentMetaData
        {
            get { return _meta; }
            set
            {
                _meta = value;
                ErrorSupport = new ErrorSupport(value, value?.Name, "", 0);
            }
        }

        public IDTSBufferManager100 BufferManager { get; set; }

        public IDTSVariableDispenser100 VariableDispenser { get; set; }

        protected ErrorSupport ErrorSupport { get; private set; }

        public virtual void ProvideComponentProperties()
        {
        }

        public virtual void ReinitializeMetaData()
        {
        }

        public virtual DTSValidationStatus Validate()
        {
            return DTSValidationStatus.VS_ISVALID;
        }

        public virtual void PerformUpgrade(int pipelineVersion)
        {
        }

        public virtual void ReleaseConnections()
        {
        }

        public virtual void PreExecute()
        {
        }

        public virtual void PrimeOutput(int outputs, int[] outputIDs, PipelineBuffer[] buffers)
        {
        }

        public virtual void ProcessInput(int inputID, PipelineBuffer buffer)
        {
        }

        public virtual void AcquireConnections(object transaction)
        {
        }

        public virtual void Cleanup()
        {
        }

        public virtual void OnInputPathAttached(int inputID)
        {
        }

        public virtual void OnInputPathDetached(int inputID)
        {
        }

        public virtual void PostExecute()
        {
        }

        public virtual void DeleteInput(int inputID)
        {
            ComponentMetaData.InputCollection.RemoveObjectByID(inputID);
        }

        public virtual void DeleteOutput(int outputID)
        {
            ComponentMetaData.OutputCollection.RemoveObjectByID(outputID);
        }

        public virtual IDTSInput100 InsertInput(DTSInsertPlacement insertPlacement, int inputID)
        {
            return ComponentMetaData.InputCollection.New();
        }

        public virtual IDTSOutput100 InsertOutput(DTSInsertPlacement insertPlacement, int outputID)
        {
            return ComponentMetaData.OutputCollection.New();
        }

        /// <summary>
        /// Finds the error output: its ID and index among the outputs.
        /// </summary>
        public bool GetErrorOutputInfo(ref int errorOutputID, ref int errorOutputIndex)
        {
            for (int i = 0; i < ComponentMetaData.OutputCollection.Count; i++)
            {
                var o = ComponentMetaData.OutputCollection[i];
                if (!o.IsErrorOut) continue;
                errorOutputID = o.ID;
                errorOutputIndex = i;
                return true;
            }
            return false;
        }

        public void RemoveAllInputsOutputsAndCustomProperties()
        {
            ComponentMetaData.InputCollection.RemoveAll();
            ComponentMetaData.OutputCollection.RemoveAll();
            ComponentMetaData.CustomPropertyCollection.RemoveAll();
        }

        /// <summary>
        /// Selects (or drops, with UT_IGNORED) an upstream column as an input column.
        /// </summary>
        public virtual IDTSInputColumn100 SetUsageType(int inputID, IDTSVirtualInput100 virtualInput, int lineageID, DTSUsageType usageType)
        {
            virtualInput.SetUsageType(lineageID, usageType);
            return usageType == DTSUsageType.UT_IGNORED ? null : FindInputColumn(inputID, lineageID);
        }

        IDTSInputColumn100 FindInputColumn(int inputID, int lineageID)
        {
            var input = ComponentMetaData.InputCollection.GetObjectByID(inputID);
            foreach (IDTSInputColumn100 c in input.InputColumnCollection)
                if (c.LineageID == lineageID) return c;
            return null;
        }
    }
}
