/*
 * Supplies the value of a named parameter as an untyped object.
 */
namespace TelriTor.Common.Parser
{
    public interface IParameterValueProvider
    {
        object GetParameterValue(string parameterName);
    }
}
