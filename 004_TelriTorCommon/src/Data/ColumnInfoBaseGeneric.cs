/*
 * Describes one data-flow column: name, SSIS data type, length, precision, scale and code page,
 * plus a name-keyed bag of extra properties and an optional linked external column. Assigning
 * DataType normally runs SetSaneValue, which zeroes or defaults the size fields to fit the type,
 * so the main constructor sets the type first and then lays the explicit arguments over those
 * defaults. The ManuallyAdded flag lives both in a non-serialized field and as an entry in
 * Properties, and IsManuallyAdded reads either one. Clone copies fields shallowly, so a clone
 * shares the Properties dictionary and ExternalColumn with its source.
 */
using System;
using System.Collections.Generic;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Ssis;
using System.Reflection;

namespace TelriTor.Common.Data
{
	[Serializable]
	public class ColumnInfoBaseGeneric : ICloneable, IColumnInfo
	{	        
        /// <summary>
        /// Factory that the ExternalColumnName setter uses to create a missing external column;
        /// while it is null, that setter cannot create one.
        /// </summary>
        protected Func<string, SsisDataType, IColumnInfo> GetNewColumnInstance;

        public const string PROP_COL_MANUALLYADDED = "ManuallyAdded";

		/// <summary>
		/// Set by TurnOffAutoAdjust and never cleared in this class; while it is set, DataType
		/// changes leave the size fields untouched.
		/// </summary>
		bool _autoAdjustDisabled;
		/// <summary>
		/// This flag is not serialized, so after deserialization IsManuallyAdded depends only on
		/// the ManuallyAdded entry in Properties.
		/// </summary>
		[NonSerialized]
		bool _isManualMode;
		/// <summary>
		/// Example: this yields an unnamed DT_WSTR column of length 4000, and the code page 0
		/// passed here falls back to the default unless the type ignores code pages.
		/// </summary>
		public ColumnInfoBaseGeneric() //Simple Columns as string 4000
            : this("", SsisDataType.DT_WSTR, 4000, 0, 0, 0)
		{
            
		}

		public ColumnInfoBaseGeneric(string name, SsisDataType dt, List<ColumnPropInfoBase> props = null)
			: this(name, dt, 0, 0, 0, 0, props)
		{

		}
		public ColumnInfoBaseGeneric(string name, SsisDataType dt, int length, int codepage, List<ColumnPropInfoBase> props = null)
			: this(name, dt, length, 0, 0, codepage, props)
		{

		}
		public ColumnInfoBaseGeneric(string name, SsisDataType dt, int length, List<ColumnPropInfoBase> props = null)
			: this(name, dt, length, 0, 0, 0, props)
		{

		}

	    private Dictionary<string, ColumnPropInfoBase> _properties = new Dictionary<string, ColumnPropInfoBase>();

        /// <summary>
        /// Assigning DataType runs SetSaneValue and fills in the type defaults; only a nonzero
        /// length or precision then overrides them, while Scale always takes the argument, so a
        /// scale of 0 replaces any default scale. Example: ("Amt", dt, 0, 18, 0, 0) keeps the
        /// default length, sets precision to 18 and leaves scale at 0.
        /// </summary>
        public ColumnInfoBaseGeneric(string name, SsisDataType dt, int length, int prec, int scale, int codepage, List<ColumnPropInfoBase> props = null, bool addExtCol = false)
		{
			this.Name = name;
			this.DataType = dt;
			if (!SsisCommonUtil.DataTypeLengthIgnored(dt) && length != 0)
				this.Length = length;

			if (prec != 0)
				this.Precision = prec;
			this.Scale = scale;

			// A code page of 0 or less means use the default; for types that ignore code pages,
			// the argument is stored as given.
			if (!SsisCommonUtil.CodePageIgnored(dt) && codepage <= 0) //Try to default to System Codepage if 0 is provided
			    codepage = SsisCommonUtil.GetDefaultCodePage();
			this.CodePage = codepage;

            // Dictionary.Add throws ArgumentException if two entries in props share a name.
            if(props!=null)
                foreach (ColumnPropInfoBase propInfoBase in props)
                {
                    Properties.Add(propInfoBase.Name,propInfoBase);
                }

            // The clone is taken after the properties are loaded and, being shallow, shares this
            // column's Properties dictionary; its Id is reset to 0.
            if(addExtCol) this.ExternalColumn = (IColumnInfo)this.Clone();
		}

        public IColumnInfo ExternalColumn { get; set; }

        /// <summary>
        /// Reads as an empty string when there is no external column. Assigning renames an existing
        /// external column; otherwise it creates a DT_EMPTY column marked ManuallyAdded if
        /// GetNewColumnInstance is set, and drops the value if it is not.
        /// </summary>
        public string ExternalColumnName
        {
            get { return ExternalColumn != null ? ExternalColumn.Name : ""; }
            set 
            {
                if (ExternalColumn != null)
                {
                    ExternalColumn.Name = value;
                }
                else
                {
                    if (GetNewColumnInstance != null)
                    {
                        var extCol =
                            GetNewColumnInstance(value, SsisDataType.DT_EMPTY);
                        ExternalColumn = extCol;

                        ExternalColumn.Properties.Add(PROP_COL_MANUALLYADDED,
                            new ColumnPropInfoBase(PROP_COL_MANUALLYADDED, true));
                    }
                }

            }
        }
        public bool IsManuallyAdded
        {
            get
            {
                // True when either the in-memory flag is set or the ManuallyAdded property is
                // present, so a mark added through Properties, or one that survived serialization,
                // still counts.
                return _isManualMode || (Properties != null && Properties.ContainsKey(PROP_COL_MANUALLYADDED));
            }
            set
            {
                _isManualMode = value;
                // Clearing removes both the flag and the property; setting adds the property only
                // when it is missing, so repeated sets do not throw on a duplicate key.
                if (value == false)
                {
                    if (Properties != null)
                    {
                        Properties.Remove(PROP_COL_MANUALLYADDED);
                    }
                }
                else //Set
                {
                    if (Properties == null)
                        _properties = new Dictionary<string, ColumnPropInfoBase>();
                    if (Properties != null && !Properties.ContainsKey(PROP_COL_MANUALLYADDED))
                    {
                        Properties.Add(PROP_COL_MANUALLYADDED, new ColumnPropInfoBase(PROP_COL_MANUALLYADDED, true));
                    }

                }

            }
        }

        /// <summary>
        /// Example: an external column named "CUST_ID" gives "CUST_ID"; with no external column, or
        /// an empty external name, Name is returned instead.
        /// </summary>
        public string GetExternalOrDefaultColumnName()
        {
	        string exCol = this.ExternalColumnName;            
            if(!string.IsNullOrEmpty(exCol)) return exCol;    
            return this.Name;
        }

        public void TurnOffAutoAdjust()
		{
			_autoAdjustDisabled = true;
		}
		public string Alias { get; set; }

		string _reference;
		/// <summary>
		/// Falls back to Name until a non-empty reference is assigned.
		/// </summary>
		public string Reference { get { return string.IsNullOrEmpty(_reference) ? Name : _reference; } set { _reference = value; } }

		/// <summary>
		/// Goes through the DataType setter, so it triggers the same auto-adjustment.
		/// </summary>
		public SsisDataType DataTypeBase { get { return DataType; } set { DataType = value; } }
		
		public int LineageId { get; set; }
		public int MappedColumnId { get; set; }
		public int Id { get; set; }

		public Dictionary<string, ColumnPropInfoBase> Properties { get { return _properties; } }

		public int BufferColumnIndex { get; set; }


		public string Name { get; set; }

		public string Description { get; set; }

		public int Length { get; set; }

		public int Precision { get; set; }

		public int Scale { get; set; }

		public int CodePage { get; set; }

        SsisDataType _dataType;

		/// <summary>
		/// Each assignment, even of the same type, reruns SetSaneValue unless TurnOffAutoAdjust has
		/// been called.
		/// </summary>
		public virtual SsisDataType DataType
		{
			get
			{
				return _dataType;
			}

			set
			{
				_dataType = value;
				if (_autoAdjustDisabled) return;
				SetSaneValue();
			}
		}

		


		/// <summary>
		/// Brings the four size fields in line with the current type. A field the type ignores is
		/// forced to 0, a field still at 0 gets the type's default, and a nonzero value is kept.
		/// Scale comes last because its default is computed from Precision. Example: moving a
		/// column with Length 50 to a type that ignores length sets Length to 0; moving it back
		/// restores the type default, not 50.
		/// </summary>
		private void SetSaneValue()
		{
			if (SsisCommonUtil.DataTypeLengthIgnored(this.DataType)) {
				this.Length= 0;
            }
			else if (this.Length == 0) {
				this.Length= TelriTor.Common.Ssis.SsisCommonUtil.GetDefaultDataTypeLength(this.DataType); //just set default
			}
				

			if (SsisCommonUtil.CodePageIgnored(this.DataType))
				this.CodePage = 0;
			else if (this.CodePage == 0)
				this.CodePage= TelriTor.Common.StringHelper.GetDefaultCodePage(); //just set default

			if (SsisCommonUtil.PrecisionIgnored(this.DataType))
				this.Precision = 0;
			else if (this.Precision == 0)
			    Precision = SsisCommonUtil.GetDefaultPrecision(this.DataType); //just set default

			if (SsisCommonUtil.ScaleIgnored(this.DataType))
				this.Scale = 0;
			else if (this.Scale == 0)
				this.Scale = SsisCommonUtil.GetDefaultScale(this.DataType, this.Precision); //just set default
		}

		public bool PropertyExists(string name)
		{
			return Properties.ContainsKey(name);
		}

		/// <summary>
		/// Returns null rather than throwing when the name is absent.
		/// </summary>
		public ColumnPropInfoBase GetProperty(string name)
		{
			if (Properties.ContainsKey(name))
				return Properties[name];
			else
				return null;
		}
		/// <summary>
		/// Throws ArgumentException if the name already exists; UpdateProperty changes an existing
		/// value instead.
		/// </summary>
		public ColumnPropInfoBase AddProperty(string name, object value)
		{
			var val = new ColumnPropInfoBase(name, value);
			Properties.Add(name, val);
			return val;
		}

		/// <summary>
		/// Does nothing for an unknown name; it never adds the property.
		/// </summary>
		public void UpdateProperty(string custpropname, object custpropval)
		{
			if (PropertyExists(custpropname))
				Properties[custpropname].Value = custpropval;
		}


		public override string ToString()
		{
			return Name;
		}

        /// <summary>
        /// MemberwiseClone copies field references, so Properties, ExternalColumn and the factory
        /// delegate stay shared with the source; only Id is reset to 0.
        /// </summary>
        public object Clone()
        {           
            var clone = (ColumnInfoBaseGeneric)this.MemberwiseClone();
            clone.Id = 0;
            return clone;
        }

		/// <summary>
		/// Pairs public properties by name, checking every source property against every target
		/// property, and copies each value through the getter and setter; values of reference types
		/// end up shared, not duplicated. Setting DataType on the target runs SetSaneValue at that
		/// point in the copy.
		/// </summary>
		public static void CopyTo(Object S, Object T)
		{

			foreach (PropertyInfo pS in S.GetType().GetProperties())
			{
				foreach (PropertyInfo pT in T.GetType().GetProperties())
				{
					if (pT.Name == pS.Name) pT.GetSetMethod().Invoke(T, new[] { pS.GetGetMethod().Invoke(S, null) });
				}
			}
		}
	}
}
