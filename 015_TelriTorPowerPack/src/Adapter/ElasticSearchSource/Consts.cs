/*
 * Holds the ElasticSearch source's names, icon resource and editor type as constants so the
 * pipeline attribute can use them. Being partial, the class can gain members from other
 * declarations.
 */
namespace TelriTor.PowerPack.Adapter.ElasticSearchSource
{
    public static partial class Consts
    {
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.ElasticSearchSource.ico";
        public const string DISPLAY_NAME_BASE = "ElasticSearch Source";

        public const string CLASSNAME = "ElasticSearchSource";
        public const string DISPLAY_NAME_TOOLBOX = "ZS ElasticSearch Source";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.ElasticSearchSource.ElasticSearchSourceUI," + Common.Consts.UI_ASSEMBLY_NAME_FULL;
        public const string DESCRIPTION = "Read data from ElasticSearch.";
    }
}
