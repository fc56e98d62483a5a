namespace TelriTor.PowerPack.Adapter.CsvDestination
{
    /// <summary>
    /// The CSV File Destination's own name on top of the file writers' settings (in no part,
    /// written from CsvDestination, as the other CSV destinations' Consts are).
    /// </summary>
    public class Consts : FileReaderWriterConsts
    {
        public const string CLASSNAME = "CsvDestination";
    }
}
