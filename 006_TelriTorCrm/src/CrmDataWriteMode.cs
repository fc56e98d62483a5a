/*
 * Lists the write operations a CRM save can perform.
 */
namespace TelriTor.Crm
{
	public enum CrmDataWriteMode
	{
        Insert = 0,
        Update = 1,
        Delete = 2,
        UpdateOrInsert = 3
	}
}
