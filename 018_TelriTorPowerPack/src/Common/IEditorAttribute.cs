using System;

namespace TelriTor.PowerPack.Common
{
    /// <summary>
    /// Written from its caller (VariableAttribute): an attribute that names the property-grid
    /// editors (type converters) of the property it marks.
    /// </summary>
    public interface IEditorAttribute
    {
        Type[] Editor { get; }
    }
}
