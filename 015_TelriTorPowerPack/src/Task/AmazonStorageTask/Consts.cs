/*
 * Constants for the S3 storage task: identity values (version, names, icon, designer type,
 * description) and the description strings for its property grid entries. The PROP_ strings cover
 * storage action, storage class, encryption mode, encryption key source, canned permission and
 * per-user grants. They are text only, and nothing here enforces the rules they describe.
 */
namespace TelriTor.PowerPack.Task.AmazonStorageTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
         
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=AmazonStorageTask";
        public const string CLASSNAME = "AmazonStorageTask";
        public const string CONTACT_INFO = "Amazon S3 Storage Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
       
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.AmazonStorageTask.ico";

        public const string DISPLAY_NAME_BASE = "Amazon S3 Storage Task";
        /// <summary>
        /// Written as a literal rather than built from DISPLAY_NAME_BASE, so editing the base name
        /// does not change this value; for now both give the same text after the "ZS " prefix.
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon S3 Storage Task";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.AmazonStorageTaskUI,TelriTor.PowerPack120.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "Amazon S3 Storage Task can perform various operations for objects stored under Amazon S3 Storage service.";

        /// <summary>
        /// The text states the sync comparison: a target with the same or a later modified date and
        /// an equal size is skipped, and any other case goes to the overwrite option.
        /// </summary>
        public const string PROP_STORAGE_ACTION_DESC = "Specifies what storage action you want to perform. For Sync actions: compare by ModifiedDate + Size; skip when target is same or newer and same size, otherwise Target Overwrite Option applies.";
        public const string PROP_STORAGE_CLASS_DESC = "Specifies storage class for Amazon S3 object";
        public const string PROP_ENCRYPTION_MODE_DESC = "Specifies encryption mode for Amazon S3 object";
        public const string PROP_PERMISSION_DESC = "Specifies canned permission for Amazon S3 object";
        /// <summary>
        /// The text gives the grant syntax: users are split by a vertical bar, permissions by
        /// commas, and each permission may carry a + or - suffix, with no suffix read as add. For
        /// example, user2=READ+,WRITE- lists two permissions for one user. The \r\n pairs break the
        /// text into lines when it is shown.
        /// </summary>
        public const string PROP_PERMISSION_GRANTS_DESC = "Specifies grants for specified user(s). Use vertical bar to split multiple users and use comma to separate multiple permission for each user. \r\nExample: user1=READ+,WRITE+|user2=READ+,WRITE-|user3=FULL \r\nUser can be valid Email of grantee, Uri of grantee,Display name of grantee or Canonical name of grantee\r\nValid permission types are: READ, WRITE, READ_ACP, WRITE_ACP, FULL\r\nSuffix permission type with plus (+) sign to add permission. \r\nSuffix permission type with minus (-) sign to add permission\r\nIf no sign suffixed then it will treated as ADD (+)";
        public const string PROP_ENCRYPTION_KEY_ACCESSMODE_DESC = "Specifies where encryption key is stored. It can be direct value, stored in SSIS variable or stored in file";
        /// <summary>
        /// Per its text, this one property holds either a KMS master key ID or a key file path,
        /// depending on the encryption mode.
        /// </summary>
        public const string PROP_ENCRYPTION_KEY_DESC = "If encryption key is stored in KMS then set this to Master key ID (i.e alias). If encryption key is provided by customer then set this to key file path.";
        public const string PROP_ENCRYPTION_KEY_FIL_CONNECTION_DESC = "Connection name or ID which points to file path where user defined encryption key is stored.";
        public const string PROP_ENCRYPTION_KEY_VARIABLE_DESC = "Variable name which holds user defined encryption key. If Encryption mode is EncryptServersideUsingKMSMasterKey then store KMS MasterKey alias in variable.";
        public const string PROP_ENABLE_SERVERSIDE_ENCRYPT_DESC = "When this option is checked content is encrypted after its uploaded on AWS server. Depending on what option you choose for Encryption mode, Encryption key is used from KMS or generated automatically at AWS server. Data is automatically decrypted once you receive it.";
        
    }
}
