using System.Collections.Generic;
using System.Windows.Forms;

namespace TelriTor.Common.UI.Controls
{
    /// <summary>
    /// Builds an examples menu under a given parent item: one item per example, whose click
    /// puts the example's text into the value control in place of its text.
    /// </summary>
    public class ExampleLoader : LoaderBase
    {
        public void LoadExamples(List<ExampleInfo> examples, ToolStripMenuItem mnuItemParent, Control txt, string label, string imageName)
        {
            _valueControl = txt;
            mnuItemParent.DropDownItems.Clear();
            mnuItemParent.Text = label;
            if (!string.IsNullOrEmpty(imageName))
                mnuItemParent.Image = UIHelper.Get16X16Image(imageName);
            if (examples == null)
                return;
            foreach (ExampleInfo ex in examples)
            {
                ExampleInfo example = ex;
                mnuItemParent.DropDownItems.Add(example.Label, null, (s, e) =>
                {
                    if (_valueControl != null)
                        _valueControl.Text = example.Example;
                });
            }
        }
    }
}
