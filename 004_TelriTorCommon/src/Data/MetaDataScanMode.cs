using System.ComponentModel;

namespace TelriTor.Common.Data
{
    /// <summary>
    /// The numbers are fixed and stored, so they do not follow the listed order; Guess10x is 6 and
    /// TreatAsUnicodeString is 5.
    /// </summary>
    public enum MetaDataScanMode
    {
        [Description("Auto")] Auto = 0
    , [Description("Strict - Exact length")]Strict = 1
    , [Description("Guess2x - 2 times bigger")]Guess2x = 2
    , [Description("Guess3x - 3 times bigger")]Guess3x = 3
    , [Description("Guess4x - 4 times bigger")]Guess4x = 4
    , [Description("Guess10x - 10 times bigger")]Guess10x = 6
    , [Description("Set all columns as string")] TreatAsUnicodeString = 5 //Set all string regardless
    , [Description("Set string columns with MAX Length - i.e. DT_WSTR(4000)")]TreatStringAsMaxLength = 7 //for DT_STR i.e. DT_STR(8000), DT_WSTR(4000)
    , [Description("Set string columns as BLOB - i.e. DT_NTEXT")]TreatStringAsBlob = 8 //for DT_STR i.e. DT_TEXT, DT_NTEXT
    , Default = Auto
    , ScanMaxRows = Auto // scan up to MaxRows rows (RestConnection's default)
    , Balanced = Auto // the NoSQL component editors' default
    , AlwaysUseAllVirtualInputColumns = Auto // the Excel Source's default
    , SmartScan = Auto // the HTML Table Source's guess from cell text
    , SkipAllRecords = Auto // the NoSQL components' default
    , MetaDataProvider = Auto // the Excel Source editor's default
    }
}
