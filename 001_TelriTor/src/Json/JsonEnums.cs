/*
 * Defines option sets for JSON handling: the input format, how arrays are reshaped into rows and
 * columns, and how flattened arrays are output, with most values carrying a DescriptionAttribute
 * text.
 */
using System.ComponentModel;

namespace TelriTor.Json
{
    public enum JsonFormat
    {
        /// <summary>
        /// Notset is 0, so an unassigned JsonFormat reads as Notset rather than Default.
        /// </summary>
        [Description("Notset")] Notset,
        [Description("JSON")] Json,
        [Description("OData (v3,v4)")] Odata,
        /// <summary>
        /// Default is an alias with Json's underlying value 1, so the two compare equal.
        /// </summary>
        Default = Json
    } 

    public enum ArrayTransformType
    {
        [Description("None")] None,
        [Description("Simple 2-dimensional array (e.g. {cols:[..], rows:[[..],[..]]} )")] TransformSimpleTwoDimensionalArray,
        [Description("Complex 2-dimensional array  (e.g. {cols:[{..},{..}], rows:[{f:[..]},{f:[..]}] )")] TransformComplexTwoDimensionalArray,
        [Description("Key/Value to Columns")] TransformKeyValuePivot,
        [Description("Multiple columns using expressions")] TransformMultipleColumnsExpressions,
        [Description("Columnless array (e.g. [[..],[..]] )")] TransformColumnslessArray,
        
        [Description("JSON Lines - Single Dimension Array(s) (i.e. [..][..] )")] TransformJsonLineArray,
        
        [Description("Pivot - Columnless array (e.g. [..] )")] TransformPivotColumnlessArray,
        /// <summary>
        /// Blank aliases None, the value 0 and thus default(ArrayTransformType).
        /// </summary>
        Blank = None,
    }

    public enum ArrayFlatteningMode
    {
        /// <summary>
        /// Being 0, this is the mode an unassigned field holds.
        /// </summary>
        [Description("Multiple numbered columns")] OutputMultipleColumns,
        [Description("Single column containing CSV values")] OutputSingleColumn,
        [Description("Output both ways")] OutputBoth
    }

    /// <summary>
    /// Kept on JsonFilterInfo; no value of it is read or set anywhere.
    /// </summary>
    public enum DateTimeValueHandling
    {
    }
}
