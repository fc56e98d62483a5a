/*
 * A dialog that takes an input and a title and returns a selected value.
 */
using System.Windows.Forms;

namespace TelriTor.Common.UI
{
    public interface IGenericDialog
    {
        void SetInput(object input, string title);
        object GetSelectedValue();
    }
}
