/*
 * Describes a change entry with a date, a ChangeType and a version string.
 */
using System;

namespace TelriTor.Common.Connectivity.Api
{
    public interface IApiChange : IApiObject
    {
        DateTime Date { get; set; }
        ChangeType Type { get; set; }
        string Ver { get; set; }
    }
}
