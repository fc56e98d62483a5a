/*
 * Lets an object carry a settable integer Version.
 */
using System;

namespace TelriTor.Common.Connectivity.Api
{
    public interface ISupportApiVersion
    {
        int Version { get; set; }
    }
}
