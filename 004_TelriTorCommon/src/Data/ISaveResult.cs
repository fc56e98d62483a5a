/*
 * Holds the outcome of one save: a success flag, an error message and a read-only values
 * dictionary.
 */
using System.Collections.Generic;

namespace TelriTor.Common.Data
{
    public interface ISaveResult
    {
        bool Success { get; set; }
        string ErrorMessage { get; set; }
        IDictionary<string,object> Values { get;}
    }
}
