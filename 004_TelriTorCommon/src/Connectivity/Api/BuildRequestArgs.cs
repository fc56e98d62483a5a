/*
 * Holds the options for building one API request: the parent rows at every level and the direct
 * parent, the parent parameters, the output and stream switches, and the skip flag.
 */
using System.Collections.Generic;
using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.NoSql;
using TelriTor.Common.Web;


namespace TelriTor.Common.Connectivity.Api
{
    public class BuildRequestArgs
    {
        public List<INoSQLEntity> ParentRowAllLevels = new List<INoSQLEntity>();
        public bool OutputLastLevelOnly;
        public INoSQLEntity ParentRow;
        public List<IApiParameter> ParentParameters;
        public bool DisableStreamMode;
        public bool Skipped;// Skip URL generation and HttpCall for this one
    }
}
