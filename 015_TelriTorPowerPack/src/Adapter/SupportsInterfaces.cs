/*
 * Declares small capability interfaces that adapters implement, each exposing a few members for
 * load options, document-load ports, thread count, key lists or JSON conversion.
 */
using System;
using System.Collections.Generic;
using TelriTor.Common.Data;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common;

namespace TelriTor.PowerPack.Adapter
{
    public interface ISupportLoadOptions
    {
        string DefaultLoadOptions { get; }
        string LoadOptionsDescription { get; }
        string JoinCriteriaDescription { get; }
    }

    public interface ISupportDocLoad
    {
        string PortName { get; }
        string PortDescription { get; }
        string ColumnPatternToAdd { get; }
    }
    public interface ISupportMultiThreads
    {
        void CreateMultiThreadsProp();
        int GetParallelThreads();
    }
    public interface ISupportKeyProvider
    {
        List<String> Keys { get; }
    }
    /// <summary>
    /// The DynamoDB source implements GetJson as an identity function.
    /// </summary>
    public interface ISupportJsonConvert
    {
        string GetJson(string doc);
    }
}
