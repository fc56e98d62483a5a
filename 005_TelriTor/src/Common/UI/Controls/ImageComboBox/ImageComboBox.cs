using System.Drawing;
using System.Windows.Forms;

namespace TelriTor.Common.UI.Controls.ImageComboBox
{
    /// <summary>
    /// An entry of an ImageComboBox: the object it stands for and the index of its image in the
    /// combo's ImageList (-1 for none). It shows as Item.ToString().
    /// </summary>
    public class ImageComboBoxItem
    {
        public ImageComboBoxItem(object item)
        {
            Item = item;
        }

        public object Item { get; set; }

        public int ImageIndex { get; set; } = -1;

        public override string ToString()
        {
            return Item == null ? "" : Item.ToString();
        }
    }

    /// <summary>
    /// Combo box that draws each ImageComboBoxItem with its image from ImageList.
    /// </summary>
    public class ImageComboBox : ComboBox
    {
        public ImageComboBox()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
        }

        public ImageList ImageList { get; set; }

        /// <summary>
        /// Pixels left blank before each entry.
        /// </summary>
        public int Indent { get; set; }

        public void ComboBoxClear()
        {
            Items.Clear();
        }

        public int ComboBoxAddItem(ImageComboBoxItem item)
        {
            return Items.Add(item);
        }

        /// <summary>
        /// Adds an entry shown with the image of ImageList under imageKey (none for an unknown
        /// or empty key).
        /// </summary>
        public int AddItem(object item, string imageKey)
        {
            var entry = new ImageComboBoxItem(item);
            if (ImageList != null && !string.IsNullOrEmpty(imageKey))
                entry.ImageIndex = ImageList.Images.IndexOfKey(imageKey);
            return Items.Add(entry);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0 && e.Index < Items.Count)
            {
                object entry = Items[e.Index];
                int x = e.Bounds.Left + Indent;
                var imgItem = entry as ImageComboBoxItem;
                if (imgItem != null && ImageList != null && imgItem.ImageIndex >= 0 && imgItem.ImageIndex < ImageList.Images.Count)
                {
                    e.Graphics.DrawImage(ImageList.Images[imgItem.ImageIndex], x, e.Bounds.Top);
                    x += ImageList.ImageSize.Width + 2;
                }
                TextRenderer.DrawText(e.Graphics, GetItemText(entry), e.Font, new Point(x, e.Bounds.Top), e.ForeColor);
            }
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }
    }
}
