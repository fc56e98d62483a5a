/*
 * Declares two serializable enums: the authentication modes for a socket proxy, and the proxy
 * kinds.
 */
using System;
using System.Net.Sockets;
using TelriTor.Common.Threading;
using TelriTor.Common.Util;

namespace TelriTor.Common.IO
{
    [Serializable]
    public enum SocketProxyAuthMode
    {
        Basic,
        Ntlm,
        Digest
    }
    [Serializable]
    public enum SocketProxyType
    {
        /// <summary>
        /// None is the zero value, so an unset proxy type means None.
        /// </summary>
        None, 
        Socks4,
        Socks4a,
        Socks5,
        HttpConnect

    }
}
