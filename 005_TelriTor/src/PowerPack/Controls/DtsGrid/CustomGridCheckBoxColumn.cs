#region Using Directives

#if Framework20


#else


#endif

#endregion


namespace TelriTor.PowerPack.Controls.DtsGrid

{
 public class CustomGridCheckBoxColumn: CustomGridColumn

{

  #region private fields

  private bool _showHeaderCheckBox;

  #endregion


  #region public constuctors

  public CustomGridCheckBoxColumn(string name, string datafieldname, string header, bool visible, bool autosize, bool isreadonly): base(name, datafieldname, header, visible, autosize, isreadonly)

  {
  }

  #endregion


  #region public properties

  public bool ShowHeaderCheckBox
  {
    get
    {
      return _showHeaderCheckBox;
    }
    set
    {
      _showHeaderCheckBox = value;
    }
  }

  #endregion
 }
}
