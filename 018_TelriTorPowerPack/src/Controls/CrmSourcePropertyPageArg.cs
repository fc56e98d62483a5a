/*
 * Carries the options and callbacks a CRM source property page is given: flags, a default access
 * mode and batch size, and delegates that list tables, fetch preview rows, and build requests.
 * Callers read and set the public fields directly.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.SqlServer.Dts.Design;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Crm;
using TelriTor.Json;

namespace TelriTor.PowerPack.Controls
{
    public class CrmSourcePropertyPageArg<TAccessMode> where TAccessMode: struct
    {
       
        public bool XmlBasedQuery;
        public bool DelayedDateParsing;
        public bool ReinitializeMetadataOnSave;
        public string ConnTypes;
        public Func<string, List<string>> GetTablesFunc;
        public Func<CrmDataFetchSettings, DataTable> GetPreviewDataFunc;
        /// <summary>
        /// The struct constraint lets the default hold a non-null value type.
        /// </summary>
        public TAccessMode DefaultAccessMode;
        public int DefaultBatchSize;
        
        public Func<string, string> GetInsertColumnFunction;
        public Func<TelriTor.Crm.CrmDataRequest> GetCrmRequestInstanceFunction;
        /// <summary>
        /// Only the table and preview delegates are set here; the other fields stay false, null or
        /// zero until assigned.
        /// </summary>
        public CrmSourcePropertyPageArg(Func<string, List<string>> getTablesFunc, Func<CrmDataFetchSettings, DataTable> getPreviewDataFunc)
        {
            GetTablesFunc = getTablesFunc;
            GetPreviewDataFunc = getPreviewDataFunc;
        }
        
    }
}
