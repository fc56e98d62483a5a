/*
 * Adds a 38-character ID column length to the shared CRM property constants.
 */
namespace TelriTor.PowerPack.CrmData
{
    public class DynamicsCrmConsts : CrmConsts
    {
        public const int IDCOL_LENGTH = 38;
    }
}
