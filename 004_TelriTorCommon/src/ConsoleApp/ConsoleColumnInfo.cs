namespace TelriTor.Common.ConsoleApp
{
    /// <summary>
    /// A column of ConsoleUtil.ListInfo: Size 0 writes values unpadded; a sensitive column shows
    /// only the first two characters; BlankValue stands in for an empty value.
    /// </summary>
    public class ConsoleColumnInfo
    {
        public string Name;
        public int Size;
        public bool RightAlign;
        public bool Sensetive;
        public string BlankValue;
    }
}
