/*
 * Gets and sets input values as a dictionary from name to object.
 */
using System.Collections.Generic;

namespace TelriTor.Common.Connectivity
{
    public interface IRequiresInput
    {
        Dictionary<string, object> GetInputValues();
        void SetInputValues(Dictionary<string, object> values);
    }
}
