/*
 * Builds a SqlDataRequest from a row limit and three flags, and raises ValueChanged.
 */
using System;

namespace TelriTor.Common.Data
{
    public interface ISqlDataRequestBuilder
    {
        SqlDataRequest GetRequest(int maxRows, bool includeOnlyNonDefaultSettings, bool includeExtraSettings, bool forPreview);
        event EventHandler ValueChanged;
    }

}
