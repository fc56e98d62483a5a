namespace TelriTor.MongoDB
{
    /// <summary>
    /// Keys of the load options (QuerySpecs.DataLoadOptions), lower case as the option line of a
    /// JSON query stores them, and the values of the cursor option.
    /// </summary>
    public static class DataLoadOption
    {
        public const string BulkUpdateOperator = MongoDBHelper.UPDATE_OPT_OP_KEY;
        public const string IsBulkUpsert = MongoDBHelper.UPDATE_OPT_MULTI_KEY;
        public const string Cursor_Type = "cursor";
        public const string Cursor_Aggregate = "aggregate";
        public const string Cursor_Distinct = "distinct";
        public const string MaxTime = "maxtime";
        public const string Comment = "comment";
        public const string Hint = "hint";
        public const string AllowDiskUse = "allowdiskuse";
        public const string BypassDocumentValidation = "bypassdocumentvalidation";
        public const string UseDefaultBatchSize = "usedefaultbatchsize";
    }
}
