/*
 * Holds file formats, JSON output row layouts and split modes, with upper-case or other names that
 * share values with the main members.
 */
using System.ComponentModel;

namespace TelriTor.Common.Data
{
    public enum FileFormat
    {
        Unknown,
        Csv,
        Xml,
        Json,
        Excel,
        Pdf,
        Html,
        Complex,
        JsonArray,
        /// <summary>
        /// CSV, XML and JSON have the same values as Csv (1), Xml (2) and Json (3), so either
        /// spelling parses to the same member. ToString on such a value may return either name.
        /// </summary>
        CSV = Csv,
        XML = Xml,
        JSON = Json
    }
    
    public enum JsonOutputFormat
    {
        [Description("Default - e.g. [{id:1,name:'AA'}, {id:2,name:'BB'}]")]
        Default,  
        [Description("Multicontent - {id:1,name:'AA'}{id:2,name:'BB'}")]
        Multicontent, //{},{}
        [Description("Array2D - [[1,'AA'],[2,'BB']]")]
        Array2D,      //[[]]
        [Description("Array2DWithHeader - [['id','name'],[1,'AA'],[2,'BB']]")]
        Array2DWithHeader ,     //[[headers][,]]
        [Description("ArrayLines - [1,'AA'][2,'BB']")]
        ArrayLines,       //[,][,]
        [Description("ArrayLinesWithHeader - ['id','name'][1,'AA'][2,'BB']")]
        ArrayLinesWithHeader      //[headers][,][,]
    }

    public enum SplitMode
    {
        /// <summary>
        /// ByRowCount is 0 and BySize is 1; NumberOfRows and FileSize below carry those same
        /// values.
        /// </summary>
        ByRowCount,
        BySize,
        // The names the CSV file destinations use.
        NumberOfRows = ByRowCount,
        FileSize = BySize
    }
}
