/*
 * Records the outcome of saving one CRM record; Error reads and writes the base ErrorMessage,
 * alongside id, created flag and source record.
 */
using TelriTor.Common.Data;

namespace TelriTor.Crm
{
    public class CrmSaveResult : SaveResultBase
    {
        public string Error { get { return ErrorMessage; } set { ErrorMessage = value; } }
        public string Id;
        public bool Created;
        public Record OriginalRecord;
    }
    public class CrmUpdateError
    {
        public string Id;
        public string ErrorMessage;
    }

}
