namespace TelriTor.MongoDB
{
    /// <summary>
    /// Values of the bulk update operator option: Set sends each document as an update statement,
    /// Replace sets every field of the row.
    /// </summary>
    public static class MongoDBOperatorType
    {
        public const string Replace = MongoDBHelper.UPDATE_OPT_VAL_NONE;
        public const string Set = MongoDBHelper.UPDATE_OPT_OP_VAL_SET;
    }
}
