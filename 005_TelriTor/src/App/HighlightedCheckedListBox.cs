/*
 * A CheckedListBox that paints each checked item on a light green background and every other item
 * on the normal window colour, by passing altered draw arguments to the base painter.
 */
using System.Drawing;
using System.Windows.Forms;

namespace App
{
    class HighlightedCheckedListBox : CheckedListBox
    {
        public HighlightedCheckedListBox()
        {
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // If building or drawing with the altered arguments throws, the item is drawn again
            // with the untouched arguments so the list still paints.
            DrawItemEventArgs modified = null;
            try
            {
                modified = new DrawItemEventArgs(e.Graphics,
                e.Font,
                new Rectangle(e.Bounds.Location, e.Bounds.Size),
                e.Index,
                e.State,
                e.ForeColor,
                CheckedIndices.Contains(e.Index) ?
                    Color.LightGreen : SystemColors.Window);

                base.OnDrawItem(modified);
            }
            catch (System.Exception)
            {
                base.OnDrawItem(e);
            }

            
        }
    }
}
