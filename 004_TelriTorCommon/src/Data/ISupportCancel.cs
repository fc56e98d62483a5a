/*
 * Lets work be cancelled, checked for cancellation, and stopped through ThrowIfCancelled.
 */
namespace TelriTor.Common.Data
{
   public interface ISupportCancel
    {
        bool IsCancelled { get; }
        void ThrowIfCancelled();
        void Cancel();
    }
}
