namespace TelriTor.Common
{
    /// <summary>
    /// A check that the validation task runs once its common settings are set.
    /// </summary>
    public interface IValidationAction
    {
        void Validate();
    }
}
