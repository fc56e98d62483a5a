using System;
#if!NETSTANDARD
using System.Windows.Forms;
#endif

namespace TelriTor.Common
{
    internal class HelperException : Exception
    {
        internal HelperException(string message) : base(message)
        {
        }
    }
}
