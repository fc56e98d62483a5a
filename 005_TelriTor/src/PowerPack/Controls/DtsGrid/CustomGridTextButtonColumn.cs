#region Using Directives

#if Framework20


#else


#endif

#endregion


namespace TelriTor.PowerPack.Controls.DtsGrid
{
 public class CustomGridTextButtonColumn: CustomGridColumn
 {

  public CustomGridTextButtonColumn(string name, string datafieldname, string header, bool visible, bool autosize, bool isreadonly)
   : base(name, datafieldname, header, visible, autosize, isreadonly)
  {

  }
 }
}
