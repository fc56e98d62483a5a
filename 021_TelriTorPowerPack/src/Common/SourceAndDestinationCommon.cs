/*
 * Holds per-input state for a data flow component: InputOutputInfoBase carries process counters
 * and a list of column descriptions, and InputInfo adds the input's ID and a lookup of its DTS
 * input columns by lineage ID.
 */
using System.Collections.Generic;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;

using TelriTor.Common;
using TelriTor.Common.Data;

namespace TelriTor.PowerPack.Common
{
    public class InputOutputInfoBase
    {
    
        ProcessCounters _stats;
        public ProcessCounters Stats
        {
            get
            {
                return _stats;
            }
            set
            {
                _stats = value;
            }
        }

        List<IColumnInfo> _inColInfos;
        public List<IColumnInfo> InColInfos
        {
            get { return _inColInfos; }
            set
            {
                _inColInfos = value;
            }
        }

    }

    public class InputInfo : InputOutputInfoBase
    {
        int _inputId;
        public int InputId
        {
            get { return _inputId; }
            private set
            {
                _inputId = value;
            }
        }

        /// <summary>
        /// Keyed by lineage ID; the reference cannot be replaced from outside, but entries can be
        /// added through the getter.
        /// </summary>
        Dictionary<int, IDTSInputColumn100> _inDtsColLookupByLineageId;
        public Dictionary<int, IDTSInputColumn100> InDtsColLookupByLineageId
        {
            get { return _inDtsColLookupByLineageId; }
            private set
            {
                _inDtsColLookupByLineageId = value;
            }

        }
        /// <summary>
        /// The counters, list and dictionary are created here, so they start empty and are never
        /// null; the ID is fixed because its setter is private.
        /// </summary>
        public InputInfo(int inputid)
        {
            Stats = new ProcessCounters();
            InputId = inputid;
            InColInfos = new List<IColumnInfo>();
            InDtsColLookupByLineageId = new Dictionary<int, IDTSInputColumn100>();
        }
    }
}
