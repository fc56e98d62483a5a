namespace TelriTor.PowerPack.Common
{
    internal partial class AsyncTaskContext
    {
        /// <summary>
        /// Asks the worker to stop; it reads Cancelled when its step returns.
        /// </summary>
        public void Cancel()
        {
            lock (_syncRoot)
            {
                _cancelled = true;
            }
        }
    }
}
