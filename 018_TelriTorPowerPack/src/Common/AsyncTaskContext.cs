/*
 * Holds the state of one background connection test: a cancel flag that the test reads when it
 * ends, and any user object. Both accessors take the same private lock, so threads on either side
 * see whole values.
 */
namespace TelriTor.PowerPack.Common
{
    internal partial class AsyncTaskContext
    {
        private bool _cancelled;
        private object _userState;
        private readonly object _syncRoot = new object();

        public AsyncTaskContext()
        {
        }

        public bool Cancelled
        {
            get
            {
                lock (_syncRoot)
                {
                    return _cancelled;
                }
            }
        }

        public object UserState
        {
            get
            {
                lock (_syncRoot)
                {
                    return _userState;
                }
            }
            set
            {
                lock (_syncRoot)
                {
                    _userState = value;
                }
            }
        }
    }
}
