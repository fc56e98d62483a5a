/*
 * Supplies the value of a named property as an untyped object.
 */
namespace TelriTor.Common.Parser
{
    public interface IPropertyValueProvider
    {
        object GetValue(string propertyName);
    }
}
