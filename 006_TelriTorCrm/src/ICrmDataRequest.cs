namespace TelriTor.Crm
{
    /// <summary>
    /// A request that reads or writes one CRM object, by table name or by query.
    /// </summary>
    public interface ICrmDataRequest
    {
        string TableName { get; set; }
        string Query { get; set; }
        bool IsQuery { get; set; }
    }

    /// <summary>
    /// Returns the value of the named variable, used to fill #{name}# placeholders in a query.
    /// </summary>
    public delegate object ReadVariableDelegate(string name);
}
