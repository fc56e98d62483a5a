/*
 * Bundles a connection type string and callbacks returning table names or DataTable previews. The
 * constructor sets three of them, and other fields keep their defaults until assigned.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using TelriTor.PowerPack.Adapter.JsonSource;
using TelriTor.Common.Util;

namespace TelriTor.PowerPack.Controls
{
   public class NoSQLConnectionPropertyPageArg
   {
       /// <summary>
       /// JSON support starts off and metadata reinitialization on save starts on.
       /// </summary>
       public bool JsonSupport = false;
       public string ExampleSQL = "Select Col1, Col2 from Customer where Country = 'US'";
       public string ConnTypes;
       public Func<string, List<string>> GetTablesFunc;
       public Func<string, string, JsonColumnOutputMode, int, DataTable> GetPreviewDataFunc;
       /// <summary>
       /// The constructor leaves this, the JSON preview delegate and the conversion delegate null,
       /// so invoking them unassigned throws.
       /// </summary>
       public Func<string, string, JsonColumnOutputMode, int, DataTable> GetPreviewDataForRawDoc;
       public Func<JsonDataPreviewArgs, DataTable> GetPreviewDataForJsonFunc;
       public Func<string, string> ConvertToJsonFun;
       public bool ReinitializeMetadataOnSave = true;

       public NoSQLConnectionPropertyPageArg(string connTypes,
                                             Func<string, List<string>> getTablesFunc,
                                             Func<string, string, JsonColumnOutputMode, int, DataTable> getPreviewDataFunc)
       {
           this.ConnTypes = connTypes;
           this.GetTablesFunc = getTablesFunc;
           this.GetPreviewDataFunc = getPreviewDataFunc;
       }

   }
}
