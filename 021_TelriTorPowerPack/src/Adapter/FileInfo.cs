using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter
{
    /// <summary>
    /// Parts of the components' registration texts (written from the Consts that name them): the
    /// UI assembly's identity, the edition shown after the toolbox name (none) and the contact
    /// text after a display name.
    /// </summary>
    public static class FileInfo
    {
        public const string ASSEMBLY_PROPERTIES_WITH_KEY = "Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DISPLAY_EDITION = "";
        public const string CONTACT_INFO = GlobalConsts.CONTACT_INFO_P1;
    }

    /// <summary>
    /// Toolbox names of the components whose Consts name them here (the other copies give the same
    /// names as literals).
    /// </summary>
    public static class ToolboxName
    {
        public const string AZURE_CSV_FILE_SRC = GlobalConsts.TOOLBOX_PREFIX + "Azure Blob CSV File Source";
        public const string AZURE_JSON_FILE_SRC = GlobalConsts.TOOLBOX_PREFIX + "Azure Blob JSON File Source";
        public const string AZURE_CSV_FILE_DEST = GlobalConsts.TOOLBOX_PREFIX + "Azure Blob CSV File Destination";
    }
}
