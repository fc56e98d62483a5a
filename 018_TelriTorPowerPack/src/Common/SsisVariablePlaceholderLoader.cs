/*
 * Fills a menu item with placeholders built from SSIS package variables for a text control. Each
 * name is given the text "$Package::" before it and ".Value" after it.
 */
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common.UI.Controls;

namespace TelriTor.PowerPack.Common
{
    public class SsisVariablePlaceholderLoader:PlaceholderLoader
    {
        public SsisVariablePlaceholderLoader()
        {
        }
        public void LoadPlaceholders(System.Windows.Forms.ToolStripMenuItem mnuItemSelectLabel,Variables variables,System.Windows.Forms.Control txt)
        {
            LoadPlaceholders(SsisHelper.GetVariablePlaceholders(variables), mnuItemSelectLabel, txt, textBefore: "$Package::", textAfter: ".Value");   
        }
    }
}
