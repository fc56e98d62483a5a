/*
 * Mutable metadata passed between the columns page and its scan delegates. It holds input, output,
 * external and locked columns plus scan settings such as ForceLoad and MaxScanLimit.
 */
using System.Collections.Generic;
using Microsoft.DataTransformationServices.DataFlowUI;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Controls
{
    public class ComponentInfo
    {
        public UIBase UIInst;
        public bool ExternalMetaForInputMode;
        public List<DataFlowObject> Outputs;
        public List<DataFlowObject> Inputs;
        public List<IColumnInfo> AvailableInputColumns;
        public  List<IColumnInfo> InputColumns;
        /// <summary>
        /// Key as (Column Name) and Value is manual added extended metadata (Such as overridden length, DataType etc)
        /// </summary>
        public Dictionary<string, IColumnInfo> LockedColumns;
        public List<IColumnInfo> OutputColumns;
        public List<IColumnInfo> ExternalColumns;
        public List<IColumnMappingInfo> Mappings;
        public bool DataSourceChanged;
        public  PipelineComponentBase Component;

        

        bool _forceLoad;
        /// <summary>
        /// Row limit for scans; ScanColumns overwrites it with the page's spinner value.
        /// </summary>
        public int MaxScanLimit=300;
        public bool ForceLoad
        {
            get { return _forceLoad; }
            set { _forceLoad = value; }
        }


        /// <summary>
        /// Returns the output columns whose ExternalColumnName matches no Name among the given
        /// unchecked items. Null items are skipped, and a null OutputColumns yields an empty list.
        /// Example: with unchecked [B] and outputs mapped to A, B and C, the result is the columns
        /// mapped to A and C.
        /// </summary>
        public List<IColumnInfo> GetOutputColumnsExcludeUnused(List<IColumnInfo> uncheckedExtColItems)
        {
            List<IColumnInfo> result = new List<IColumnInfo>();
            Dictionary<string, IColumnInfo> dic = new Dictionary<string, IColumnInfo>();
            foreach (IColumnInfo c in uncheckedExtColItems)
            {
                if (c != null)
                {
                    dic.AddOrUpdate(c.Name, c);
                }
            }

            if (OutputColumns != null)
            {
                foreach (IColumnInfo outColInfo in OutputColumns)
                {
                    if (!dic.ContainsKey(outColInfo.ExternalColumnName))
                    {
                        result.Add(outColInfo);   
                    }
                }
            }

            return result;
        }

    }
}
