/*
 * Data type of a header value: String (the zero value), Number or DateTime; the enum is
 * serializable.
 */
using System;
using System.Web;
using TelriTor.Common.Util;
using TelriTor.Common.Log;
using TelriTor.Common.Ssis;
using TelriTor.Common.Data;

namespace TelriTor.Common.Web
{
    [Serializable]
    public enum HeaderValueDataType
    {
        String,
        Number,
        DateTime
    }
}
