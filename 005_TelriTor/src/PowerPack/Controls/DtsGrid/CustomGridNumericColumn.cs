#region Using Directives

#if Framework20


#else


#endif

#endregion


namespace TelriTor.PowerPack.Controls.DtsGrid
{
 public class CustomGridNumericColumn: CustomGridColumn
 {


  #region public constuctors

  public CustomGridNumericColumn(string name, string datafieldname, string header, bool visible, bool autosize, bool isreadonly): base(name, datafieldname, header, visible, autosize, isreadonly) { }

  #endregion

 }
}
