#region Using Directives

#if Framework20

using System;
using System.Windows.Forms;

#else

using System;
using System.Windows.Forms;

#endif

#endregion


namespace TelriTor.PowerPack.Controls.DtsGrid
{
 public class CustomGridColumn
 {
  #region private fields

  private int _columnIndex;
  private DataGridViewColumn _innerColumn;
  private string _name;
  private string _header;
  private string _dataFieldName;
  private int _width;
  private bool _readOnly;
  private bool _unique;
  private bool _visible;
  private bool _autoSize;
  private bool _allowBlank;
  private string _text;
  private Type _valueType;
  #endregion
  #region public properties
  #endregion
  #region public constuctors

  public CustomGridColumn(string name, string datafieldname, string header, bool visible, bool autosize, bool isreadonly)
  {
   Initialize();
   Name = name;
   DataFieldName = datafieldname;
   Header = header;
   Visible = visible;
   AutoSize = autosize;
   ReadOnly = isreadonly;
  }
  public CustomGridColumn() { Initialize(); }

  #endregion

  #region private methods

  private void Initialize()
  {
   this.Visible = true;
   this._width = 50;
   this._autoSize = true;
  }

  #endregion

  #region public properties

  /// <summary>
  /// ColumnIndex of DataGridView
  /// </summary>
  public int ColumnIndex
  {
   get { return _columnIndex; }
   set { _columnIndex = value; }
  }

  /// <summary>
  /// Inner Column of DataGridView
  /// </summary>
  public virtual DataGridViewColumn InnerColumn
  {
   get
   {
    return this._innerColumn;

   }
  }

  public string Name
  {
   set { _name = value; }
   get { return _name; }
  }

  /// <summary>
  /// Header Text of Column
  /// </summary>
  public string Header
  {
   set { _header = value; }
   get { return _header; }
  }

  /// <summary>
  /// Associated DataSource Field Name
  /// </summary>
  public string DataFieldName
  {
   set { _dataFieldName = value; }
   get { return _dataFieldName; }
  }
  /// <summary>
  /// Width of Column
  /// </summary>
  public int Width
  {
   set { _width = value; }
   get { return _width; }
  }

  /// <summary>
  /// ReadOnly Property of Column
  /// </summary>
  public bool ReadOnly
  {
   set { _readOnly = value; }
   get { return _readOnly; }
  }

  /// <summary>
  /// Is Unique Column
  /// </summary>
  public bool Unique
  {
   set { _unique = value; }
   get { return _unique; }
  }

  /// <summary>
  /// Visible Property of Column
  /// </summary>
  public bool Visible
  {
   set { _visible = value; }
   get { return _visible; }
  }

  /// <summary>
  /// AutoSize Property of Column
  /// </summary>
  public bool AutoSize
  {
   set { _autoSize = value; }
   get { return _autoSize; }
  }

  /// <summary>
  /// AllowBlank Property of Column
  /// </summary>
  public bool AllowBlank
  {
    get { return _allowBlank; }
    set { _allowBlank = value; }
  }

  /// <summary>
  /// Static/Default text of each row in Column
  /// </summary>
    public string Text
    {
        get
        {
            return _text;
        }
        set { _text = value; }
    }

  public Type ValueType
  {
   get { return _valueType; }
   protected set { _valueType = value; }
  }

  #endregion
  #region public methods

  public void SetInnerColumn(DataGridViewColumn grdViewCol) { this._innerColumn = grdViewCol; }

   public void SetValueDisplayMember(string valuePropName, string displayPropName)
   {
       if (this._innerColumn is DataGridViewComboBoxColumn)
       {
           DataGridViewComboBoxColumn cmbCol = this._innerColumn as DataGridViewComboBoxColumn;
           cmbCol.ValueMember = valuePropName;
           cmbCol.DisplayMember = displayPropName;
       }
   }


   /// <summary>
   /// Get Inner Column. It is .net type class 
   /// Like , if Column is CustomGridDropDownColumn InnerColumn property return DataGridViewComboBoxColumn object if Textbox column is assocaited to column
   /// you will get DataGridViewTextBoxColumn object.. each column is actually subclass of DataGridViewColumn so CustomGridColumn is
   /// wrapper around it.
   /// </summary>
   /// <returns>
   /// <see cref="DataGridViewColumn">DataGridViewColumn or its subclasses such as DataGridViewTextBoxColumn </see>
   /// <see cref="DataGridViewComboBoxColumn">DataGridViewColumn or its subclasses such as DataGridViewComboBoxColumn </see>
   /// <see cref="DataGridViewButtonColumn">DataGridViewColumn or its subclasses such as DataGridViewButtonColumn </see>
   /// <see cref="DataGridViewCheckBoxColumn">DataGridViewColumn or its subclasses such as DataGridViewCheckBoxColumn </see>
   /// <see cref="DataGridViewImageColumn">DataGridViewColumn or its subclasses such as DataGridViewImageColumn </see>
   /// </returns>
   public DataGridViewColumn GetInnerColumn()
   {
    return this._innerColumn;
   }


  #endregion
 }
}
