using System;

namespace TelriTor.Common.Data.MapFile
{
    public class CsvMapInfo : MapInfo {
        public CsvMapInfo() : base(FileFormat.Csv) { }
    }
    public class XmlMapInfo : MapInfo { public XmlMapInfo() : base(FileFormat.Xml) { } }

    public class JsonMapInfo : MapInfo
    {
        JsonOutputFormat outputFormat;

        public JsonMapInfo() : base(FileFormat.Json) { }

        public JsonOutputFormat OutputFormat { get { return outputFormat; } set { outputFormat = value; } }
    }
    public static class MapFactory
    {
        /// <summary>
        /// Only Csv, Xml and Json are supported. Any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static MapInfo CreateMapInstanceFromFileType(FileFormat ff)
        {
            switch (ff)
            {
                case FileFormat.Csv:
                    return new CsvMapInfo();

                case FileFormat.Xml:
                    return new XmlMapInfo();

                case FileFormat.Json:
                    return new JsonMapInfo();
                
                default:
                    throw new ArgumentOutOfRangeException("FileFormat type not supported: " + ff.ToString());
            }
        }

        /// <summary>
        /// Same mapping as above, keyed by mapping document type. Unknown values throw.
        /// </summary>
        public static MapInfo CreateMapInstanceFromDocType(MappingDocumentType ff)
        {
            switch (ff)
            {
                case MappingDocumentType.Xml:
                    return new XmlMapInfo();

                case MappingDocumentType.Json:
                    return new JsonMapInfo();

                case MappingDocumentType.Csv:
                    return new CsvMapInfo();

                default:
                    throw new ArgumentOutOfRangeException("FileFormat type not supported: " + ff.ToString());
            }
        }
    }

}
