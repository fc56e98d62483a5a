/*
 * Property grid that, when the selected object is a DictionaryPropertyGridAdapter, re-evaluates
 * conditional visibility and required state after each edit and refreshes when visibility changed.
 * Per-row icons are attached through reflection on the grid's internal row objects, installing a
 * property value UI service whose handler comes from a RowHandlerContext for that entry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace TelriTor.Common.UI.Controls.PropertyGrid
{
	public partial class PropertyGridEx : System.Windows.Forms.PropertyGrid
	{
		private System.Drawing.Bitmap bmpBlank;

		private System.Drawing.Bitmap bmpError;

		public PropertyGridEx()
		{
			bmpError = System.Drawing.SystemIcons.Error.ToBitmap();
			bmpBlank = new System.Drawing.Bitmap(32, 32);
			// A new bitmap starts with every pixel zeroed, so making the sampled color transparent
			// leaves the whole 32 by 32 image transparent.
			System.Drawing.Color transparentColor = bmpBlank.GetPixel(1, 1);
			bmpBlank.MakeTransparent(transparentColor);
			bmpError.MakeTransparent();
		}

		protected override void OnPropertyValueChanged(PropertyValueChangedEventArgs e)
		{
			// Flags are updated and the grid refreshed before base raises PropertyValueChanged, so
			// subscribers see the new visibility.
			HandleValueChange(this, e);
			base.OnPropertyValueChanged(e);
		}

		public List<GridItem> GridRows()
		{
			// Reads the private gridView field of the third child control and enumerates it as
			// GridItem rows; null is returned when that field holds null.
			Control control = Controls[2];
			object value = control.GetType().GetField("gridView", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.FlattenHierarchy).GetValue(control);
			if (value != null)
			{
				return (from GridItem x in value as System.Collections.IEnumerable
					select x).ToList();
			}
			return null;
		}

		public void RefreshGlyph()
		{
			RefreshGlyphs();
		}

		private void RefreshGlyphs()
		{
			List<GridItem> list = GridRows();
			if (list == null)
			{
				return;
			}
			if (base.SelectedObject is DictionaryPropertyGridAdapter)
			{
				// Entries with errors get the error rendering; the rest pass layoutRow true, which
				// clears the error state on their row context.
				foreach (ApiParameterCustomPropertyInfo item in (from ApiParameterCustomPropertyInfo x in ((DictionaryPropertyGridAdapter)base.SelectedObject).Dictionary.Values
					select x).ToList())
				{
					if (item.HasError)
					{
						RenderIconForItem(item, list);
					}
					else
					{
						RenderIconForItem(item, list, layoutRow: true);
					}
				}
			}
		}

		private void HandleValueChange(object sender, PropertyValueChangedEventArgs e)
		{
			try
			{
				// Any other selected object is ignored, and exceptions from the update are
				// swallowed.
				if (!(base.SelectedObject is DictionaryPropertyGridAdapter dictionaryPropertyGridAdapter))
				{
					return;
				}
				UpdateUI(dictionaryPropertyGridAdapter);
			}
			catch (Exception)
			{
			}
		}

		private void UpdateUI(DictionaryPropertyGridAdapter dict)
		{
			// Only a visibility change triggers Refresh, because UpdateUIFlags returns the
			// visibility result; a change in required state alone leaves the grid as drawn.
			if (dict != null && dict.UpdateUIFlags(out bool _, out bool _))
			{
				Refresh();
			}
		}

		private void RenderIconForItem(ICustomPropertyInfo cp, List<GridItem> items, bool layoutRow = false)
		{
			RowHandlerContext context = new RowHandlerContext();
			context.Item = cp;
			// layoutRow is true for items without errors, so isError is its opposite.
			context.isError = !layoutRow;
			context.grid = this;
			try
			{
				if (items == null)
				{
					return;
				}
				// The first row accepted by IsMatchingRow gets the icon; a missing row or field,
				// or a thrown exception, leaves the grid unchanged.
				GridItem gridItem = items.Where(new Func<GridItem, bool>(context.IsMatchingRow)).FirstOrDefault();
				if (gridItem == null)
				{
					return;
				}
				FieldInfo field = gridItem.GetType().GetField("", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.FlattenHierarchy);
				if (field == null)
				{
					return;
				}
				IPropertyValueUIService service = new PropertyValueUIService();
				// A fresh service carrying only this entry's handler overwrites whatever the row
				// held before.
				service.AddPropertyValueUIHandler(new PropertyValueUIHandler(context.OnGetValueUIItems));
				field.SetValue(gridItem, service);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Tries ITypedList, then Control, then the component's site name; a Control named panel1
		/// with binding member Text gives panel1.Text, and an unnamed source gives &lt;&lt;Unknown
		/// DataSource&gt;&gt;.Text.
		/// </summary>
		private static string NameFromBinding(Binding b)
		{
			string name = "";
			if (b.DataSource is ITypedList)
			{
				name = ((ITypedList)b.DataSource).GetListName(new PropertyDescriptor[0]);
			}
			else if (b.DataSource is Control)
			{
				name = ((Control)b.DataSource).Name;
			}
			else if (b.DataSource is System.ComponentModel.Component)
			{
				name = ((System.ComponentModel.Component)b.DataSource).Site?.Name;
			}
			if (string.IsNullOrEmpty(name))
			{
				name = "<<Unknown DataSource>>";
			}
			return name + "." + b.BindingMemberInfo.BindingMember;
		}

		private void InitializeComponent()
		{
			SuspendLayout();
			ResumeLayout(false);
		}

		private sealed partial class RowHandlerContext
		{
			/// <summary>
			/// Carries the entry, its error state and the owning grid to the row-matching and UI
			/// item callbacks.
			/// </summary>
			public ICustomPropertyInfo Item;

			public bool isError;

			public PropertyGridEx grid;
		}
	}
}
