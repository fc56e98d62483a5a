/*
 * Adapts an IApiParameter to the property-grid item model: Name and Value read through to the
 * wrapped parameter instead of the base fields, and a default error message is set. Writing Value
 * does nothing without a parameter, clears it on null, and otherwise stores the value's ToString
 * text, so setting 42 stores "42".
 */
using System.Linq;
using System.Windows.Forms;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.Common.UI.Controls.PropertyGrid
{
    public class ApiParameterCustomPropertyInfo : CustomPropertyInfo
    {
        readonly IApiParameter _param;

        public ApiParameterCustomPropertyInfo(IApiParameter p)
        {
            _param = p;
            this.ErrorMessage = "Please select values from available options. For selecting value perss '...' button";
        }
        public IApiParameter Parameter
        {
            get { return _param; }
        }

        public override string Name
        {
            get { return Parameter?.Name; }
        }
        public override object Value
        {
            get { return Parameter?.Value; }
            set
            {
                if (Parameter == null) return;
                if (value == null)
                {
                    Parameter.Value = null;
                    return;
                }

                Parameter.Value = value.ToString();
            }
        }
    }
}
