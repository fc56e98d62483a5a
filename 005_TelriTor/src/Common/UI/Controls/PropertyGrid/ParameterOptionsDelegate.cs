/*
 * A callback that returns a string, given the parent endpoint's parameter overrides.
 */
using System.Collections.Generic;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.Common.UI.Controls.PropertyGrid
{
    public delegate string ParameterOptionsDelegate(List<IApiParameter> parentEndPointParamOverrides);
}
