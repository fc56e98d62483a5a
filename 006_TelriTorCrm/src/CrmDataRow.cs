/*
 * Gives CRM rows their own type, with all behavior inherited from SqlDataRow.
 */
using TelriTor.Common.Data;

namespace TelriTor.Crm
{
    public class CrmDataRow : SqlDataRow
    {
    }
}
