namespace TelriTor.Common.NoSql
{
    public abstract class NoSqlColumnOptions
    {
        /// <summary>
        /// Meant for subclasses passed through QuerySpecs.ColumnOptions.
        /// </summary>
        public bool OutputBinaryDataAsBase64 = false; //If true defaults Blob column as Base64 String
    }
}
