using System.ComponentModel;

namespace TelriTor.PowerPack.Common
{
    /// <summary>
    /// Type converter the designer shows the component's VariablesAndParameters property with.
    /// </summary>
    public class VariablesAndParametersConv : TypeConverter
    {
    }
}
