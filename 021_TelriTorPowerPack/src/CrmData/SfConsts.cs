/*
 * Salesforce-specific property constants layered on the shared CRM ones, adding an 18-character ID
 * column length and settings for the bulk API, assignment rules and upsert. Because constants are
 * static, SfConsts.X also resolves every name inherited from CrmConsts.
 */
using TelriTor.Crm.Salesforce;

namespace TelriTor.PowerPack.CrmData
{
    public class SfConsts : CrmConsts
    {
        public const int IDCOL_LENGTH = 18;
        /// <summary>
        /// Supplies the description for the BatchSize property whose name is declared in CrmConsts.
        /// </summary>
        public const string PROP_BATCHSIZE_DESC = "How many rows you want to send in each request.";


        public const string PROP_MAX_ROWS_PER_JOB = "MaxRowsPerJob";
        public const string PROP_MAX_ROWS_PER_JOB_DESC = "Maximum rows per job. This option is useful to avoid memory related errors when EnableBulkApiMode=true. Reduce or increase this limit as per you need. For example if you getting OutOfMemory error then reduce this count.";
        /// <summary>
        /// Caps the rows in each bulk job at 500000 by default; per its description, lowering it is
        /// the remedy for out-of-memory errors in bulk mode.
        /// </summary>
        public const int PROP_MAX_ROWS_PER_JOB_DEFAULT = 500000;

        public const string PROP_BULKAPI_VER = "BulkApiVersion";
        public const string PROP_BULKAPI_VER_DESC = "Bulk API Version to use for data processing. API V2 is very different than V1 so test performance with each version and use the one fits your need. V2 is better if you facing Locking issue. Default is v1.";
        public const BulkAPiVersion PROP_BULKAPI_VER_DEFAULT = BulkAPiVersion.V1;

        public const string PROP_CONCURRENCY_MODE = "ConcurrencyMode";
        public const string PROP_CONCURRENCY_MODE_DESC = "When you set EnableBulkApiMode=true by default all batches are executed in parallel mode on salesforce side, this might cause issue in some cases due to row locking. If you get error about row locks then try to change this to Serial mode see it helps. This option is ignored if you set BulkApiVersion=V2 (V1 API doesn't support this yet).";
        /// <summary>
        /// Parallel is the default; per its description, Serial is the setting to try when row-lock
        /// errors appear in bulk mode.
        /// </summary>
        public const ConcurrencyMode PROP_CONCURRENCY_MODE_DEFAULT = ConcurrencyMode.Parallel;

        public const string PROP_ASSIGNMENT_RULE_ID = "AssignmentRuleId";
        /// <summary>
        /// The rule ID and the default-rule flag are alternatives, and setting both may raise an
        /// error; both start off, with an empty ID and false.
        /// </summary>
        public const string PROP_ASSIGNMENT_RULE_ID_DESC = "ID of AssignmentRule you want to fire after new Lead or Case is created. This option is only valid for object type Lead and Case. To fire default assignment rule set UseDefaultAssignmentRule=true. To find out AssignmentRule ID, navigate to Assignment Rule page and get ID from URL (e.g. 01Q610000008e5x). For more information check this link https://help.salesforce.com/articleView?id=editing_assignment_rules.htm";
        public const string PROP_ASSIGNMENT_RULE_ID_DEFAULT = "";

        public const string PROP_USE_DEFAULT_ASSIGNMENT_RULE = "UseDefaultAssignmentRule";
        public const string PROP_USE_DEFAULT_ASSIGNMENT_RULE_DESC = "If you want to fire default Assignment rule after Case, Lead or Account, set this option to true. Either AssignmentRuleID or this option can be used. If you set this option to true and also specify AssignmentRuleID property then it may throw error";
        public const bool PROP_USE_DEFAULT_ASSIGNMENT_RULE_DEFAULT = false;

        /// <summary>
        /// Description and empty default for the UpsertKeyField name declared in CrmConsts; the key
        /// may be an Id, an external ID or an IdLookup field.
        /// </summary>
        public const string PROP_UPSERT_KEY_FIELD_DESC = "Key field based on which you want to perform Upsert action. This can be Id, External ID or IdLookup field type.";
        public const string PROP_UPSERT_KEY_FIELD_DEFAULT = "";

    }
}
