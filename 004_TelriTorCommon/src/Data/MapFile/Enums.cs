/*
 * Declares delegates for map-load, file validation and file preview events, plus enums for JSON
 * document style, map type, mapping document type and mapping data type.
 */
using System.ComponentModel;

namespace TelriTor.Common.Data.MapFile
{
    public delegate void OnMapLoadHandler(object sender, MapLoadEventArgs e);

    public delegate void FileValidationHandler(object sender, FileValidationEventArgs e);

    public delegate void FilePreviewHandler(object sender, FilePreviewEventArgs e);

    public enum JsonDocumentStyle
    {
        [Description("Array of Documents")]
        Array,
        [Description("Single Document")]
        Document,
        [Description("No root (e.g. Multi Content format)")]
        MultiContent
    }
    
    /// <summary>
    /// Determines if map is element or attribute or value found
    /// </summary>
    public enum MapType
    {
        /// <summary>
        /// NotSet is 0, so it is the value a MapType field holds until it is set.
        /// </summary>
        NotSet,
        ValueArray,
        DocArray,
        Element,
        Attribute
    }

    public enum MappingDocumentType
    {
        Notset,
        Json,
        Xml,
        Csv,
        /// <summary>
        /// None is another name for Notset (0), which is also the default value of this enum.
        /// </summary>
        None = Notset
    }

    public enum MappingDatatype
    {
        Notset,
        String,

        Number,
        Datetime,
        Bool,
        Null,
        Other
    }
}
