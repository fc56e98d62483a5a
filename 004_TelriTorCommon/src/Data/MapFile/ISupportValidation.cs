/*
 * One method that returns, as a bool, the result of checking for errors.
 */
namespace TelriTor.Common.Data.MapFile
{
    public interface ISupportValidation
    {
        bool ValidateForErrors();
    }
}
