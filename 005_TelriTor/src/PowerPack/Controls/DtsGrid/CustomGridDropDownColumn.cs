#region Using Directives

#if Framework20

using System;

#else

using System;

#endif

#endregion


namespace TelriTor.PowerPack.Controls.DtsGrid
{
 public class CustomGridDropDownColumn : CustomGridColumn
 {
  #region private fields

  private object _dataSource;
  private bool _allowTextEdit;
  private string _valueMember;
  private string _displayMember;
  private Func<object, object> _rebindFunction;
  #endregion
  #region public constuctors

  public CustomGridDropDownColumn(string name, object datasource, string datafieldname, string header, bool visible, bool autosize, bool isreadonly, Type valueType = null, Func<object, object> rebindFun = null)
   : base(name, datafieldname, header, visible, autosize, isreadonly)
  {
   RebindFunction = rebindFun;
   DataSource = datasource;
   ValueType = valueType;
  }
  #endregion

  #region public properties

  /// <summary>
  /// DataSource (ValueItem[] Or List<ValueItem>)
  /// </summary>
  public object DataSource
  {
   set { _dataSource = value; }
   get {return _dataSource;}
  }
  /// <summary>
  /// Allow Text Edit in dropdown(Replacement for ComboBoxStyle Property)
  /// </summary>
  public bool AllowTextEdit
  {
   set { _allowTextEdit = value; }
   get { return _allowTextEdit; }
  }

  /// <summary>
  /// For DataSource = ValueItem[] or List<ValueItem>, it is same as ValueMember property
  /// </summary>
  public string ValueMember
  {
   set { _valueMember = value; }
   get { return _valueMember; }
  }

  /// <summary>
  /// For DataSource = ValueItem[] or List<ValueItem>, it is same as DisplayMember property
  /// </summary>
  public string DisplayMember
  {
   set { _displayMember = value; }
   get { return _displayMember; }
  }

  public Func<object, object> RebindFunction
  {
    get { return _rebindFunction; }
    set { _rebindFunction = value; }
  }

  #endregion

 }
}
