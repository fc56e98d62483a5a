using System;
using System.Collections.Generic;
using TelriTor.Common.Connectivity;

namespace TelriTor.Common.Cloud
{
    /// <summary>
    /// Decides for one item about to be transferred whether it is skipped (true).
    /// </summary>
    public delegate bool HandleOverwriteDelegate(object objName, string filepath, FileSpecs srcSpecs,
        FileSpecs tgtSpecs);

    /// <summary>
    /// Lists the cloud objects that match specs.
    /// </summary>
    public delegate List<CloudObjectBase> GetBlobListDelegate(ICloudStorageConnection conn, FileSpecs specs);

    /// <summary>
    /// Reads the size, last write time (UTC) and, when getMd5, the MD5 of a file or cloud object
    /// for sync; false when they are not known.
    /// </summary>
    public delegate bool GetSyncAttrDelegate(FileSpecs specs, object obj, ref long size,
        ref DateTime? lastWriteDtUtc, ref string md5, bool getMd5);
}
