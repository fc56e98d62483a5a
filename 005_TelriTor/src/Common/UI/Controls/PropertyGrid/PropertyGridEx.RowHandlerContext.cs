using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace TelriTor.Common.UI.Controls.PropertyGrid
{
	public partial class PropertyGridEx
	{
		private sealed partial class RowHandlerContext
		{
			/// <summary>
			/// True for the grid row that shows Item.
			/// </summary>
			public bool IsMatchingRow(GridItem row)
			{
				return row.PropertyDescriptor != null && row.PropertyDescriptor.Name == Item.Name;
			}

			/// <summary>
			/// Gives the row the error glyph with Item's error message as its tooltip, or the blank
			/// glyph when the row has no error.
			/// </summary>
			public void OnGetValueUIItems(ITypeDescriptorContext context, PropertyDescriptor propDesc, ArrayList valueUIItemList)
			{
				if (isError)
					valueUIItemList.Add(new PropertyValueUIItem(grid.bmpError, delegate { }, Item.ErrorMessage));
				else
					valueUIItemList.Add(new PropertyValueUIItem(grid.bmpBlank, delegate { }, ""));
			}
		}
	}
}
