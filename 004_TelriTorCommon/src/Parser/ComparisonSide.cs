namespace TelriTor.Common.Parser
{
    /// <summary>
    /// Represents one side of a comparison expression (left or right)
    /// Can be a column reference, static value, or parameter reference
    /// </summary>
    public class ComparisonSide
    {
        /// <summary>
        /// Gets or sets the type of comparison side (Column, Static, or Parameter)
        /// </summary>
        public ComparisonSideType Type { get; set; }

        /// <summary>
        /// Gets or sets the column name if Type is Column
        /// </summary>
        public string ColumnName { get; set; }

        /// <summary>
        /// Gets or sets the static value if Type is Static
        /// </summary>
        public object StaticValue { get; set; }

        /// <summary>
        /// Gets or sets the parameter name if Type is Parameter (without @ prefix)
        /// </summary>
        public string ParameterName { get; set; }

        /// <summary>
        /// Initializes a new instance of the ComparisonSide class
        /// </summary>
        public ComparisonSide()
        {
        }

        /// <summary>
        /// Returns a string representation of this side
        /// </summary>
        public override string ToString()
        {
            // Used for display only; the evaluator never parses this text back.
            switch (Type)
            {
                case ComparisonSideType.Column:
                    return $"Column: {ColumnName}";
                case ComparisonSideType.Static:
                    return $"Static: {StaticValue}";
                case ComparisonSideType.Parameter:
                    return $"Parameter: @{ParameterName}";
                default:
                    return "Unknown";
            }
        }
    }
}
