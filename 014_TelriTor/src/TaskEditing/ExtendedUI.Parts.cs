using System;
using System.Linq;
using System.Windows.Forms;

namespace TaskEditing
{
    internal partial class BaseTaskDialog
    {
        private void InitializeComponent()
        {
            this.panel4 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 8);
            this.label2.Name = "label2";
            this.panel4.Controls.Add(this.label2);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel4.Height = 30;
            this.panel4.Name = "panel4";
            this.Controls.Add(this.panel4);
            this.ClientSize = new System.Drawing.Size(600, 450);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.ResumeLayout(false);
        }
    }

    internal partial class FilteredPropertyGrid
    {
        /// <summary>
        /// Puts the toggle on the grid's own tool strip and returns that strip.
        /// </summary>
        private ToolStrip nonEssentialAttrToggle_Click()
        {
            ToolStrip strip = Controls.OfType<ToolStrip>().FirstOrDefault();
            if (strip != null && !strip.Items.Contains(nonEssentialAttrToggle))
                strip.Items.Add(nonEssentialAttrToggle);
            return strip;
        }

        /// <summary>
        /// A click on the toggle flips it and rebuilds the rows. On a layout of the tool strip (the
        /// grid refills its tool strip when the selection changes) the toggle is put back.
        /// </summary>
        private void nonEssentialAttrToggle_Click(object sender, EventArgs e)
        {
            if (sender == nonEssentialAttrToggle)
            {
                nonEssentialAttrToggle.Checked = !nonEssentialAttrToggle.Checked;
                Refresh();
                return;
            }
            if (toolStrip != null && !toolStrip.Items.Contains(nonEssentialAttrToggle))
                toolStrip.Items.Add(nonEssentialAttrToggle);
        }

        private partial class FilteredTypeDescriptor
        {
            public void SetParentGrid(FilteredPropertyGrid grid)
            {
                _parentGrid = grid;
            }
        }
    }
}
