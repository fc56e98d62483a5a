#region Using Directives

#if Framework20


#else


#endif

#endregion


namespace TelriTor.PowerPack.Controls.DtsGrid
{
 public class CustomGridButtonColumn: CustomGridColumn
 {
  #region private fields

  private bool _useColumnTextForButtonValue;

  #endregion
  #region public properties
  #endregion
  #region public constuctors

  public CustomGridButtonColumn(string name, string datafieldname, string header, bool visible, bool autosize, bool isreadonly): base(name, datafieldname, header, visible, autosize,isreadonly) { }

  #endregion

  #region public properties

  public bool UseColumnTextForButtonValue
  {
    get
    {
      return _useColumnTextForButtonValue;
    }
    set
    {
      _useColumnTextForButtonValue = value;
    }
  }

  #endregion
 }
}
