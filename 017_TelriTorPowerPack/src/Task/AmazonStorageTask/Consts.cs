/*
 * Collects the constants for the Amazon S3 storage task: its identity and help text, and the
 * description strings shown for its storage action, storage class, encryption and permission
 * settings. Every value is a compile-time constant, so each assembly that reads one keeps its own
 * copy and must be rebuilt to see an edit.
 */
namespace TelriTor.PowerPack.Task.AmazonStorageTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://vendor.example/links/?id=ssis_powerpack_help&src=" + CLASSNAME;
        public const string CLASSNAME = "AmazonStorageTask";
        public const string DISPLAY_NAME_BASE = "Amazon S3 Storage Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon S3 Storage Task";
        public const string CONTACT_INFO = DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.AmazonStorageTask.ico";
        /// <summary>
        /// This is the text form of an assembly-qualified type name: type, assembly, version,
        /// culture and public key token, separated by commas. It is only useful if every part
        /// matches the built UI assembly.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.AmazonStorageTaskUI,TelriTor.PowerPack130.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "Amazon S3 Storage Task can perform various operations for objects stored under Amazon S3 Storage service.";

        /// <summary>
        /// This text describes the sync comparison to users. Nothing here ties it to the code that
        /// performs sync, so the two must be kept in step by hand.
        /// </summary>
        public const string PROP_STORAGE_ACTION_DESC = "Specifies what storage action you want to perform. For Sync actions: compare by ModifiedDate + Size; skip when target is same or newer and same size, otherwise Target Overwrite Option applies.";
        public const string PROP_STORAGE_CLASS_DESC = "Specifies storage class for Amazon S3 object";
        public const string PROP_ENCRYPTION_MODE_DESC = "Specifies encryption mode for Amazon S3 object";
        public const string PROP_PERMISSION_DESC = "Specifies canned permission for Amazon S3 object";
        /// <summary>
        /// The \r\n escapes break the help text into separate lines. Its example shows the grants
        /// syntax: users split by a vertical bar and permissions by commas, each optionally ending
        /// in + or -.
        /// </summary>
        public const string PROP_PERMISSION_GRANTS_DESC = "Specifies grants for specified user(s). Use vertical bar to split multiple users and use comma to separate multiple permission for each user. \r\nExample: user1=READ+,WRITE+|user2=READ+,WRITE-|user3=FULL \r\nUser can be valid Email of grantee, Uri of grantee,Display name of grantee or Canonical name of grantee\r\nValid permission types are: READ, WRITE, READ_ACP, WRITE_ACP, FULL\r\nSuffix permission type with plus (+) sign to add permission. \r\nSuffix permission type with minus (-) sign to add permission\r\nIf no sign suffixed then it will treated as ADD (+)";
       
        public const string PROP_ENCRYPTION_KEY_ACCESSMODE_DESC = "Specifies where encryption key is stored. It can be direct value, stored in SSIS variable or stored in file";
        public const string PROP_ENCRYPTION_KEY_DESC = "If encryption key is stored in KMS then set this to Master key ID (i.e alias). If encryption key is provided by customer then set this to key file path.";
        public const string PROP_ENCRYPTION_KEY_FIL_CONNECTION_DESC = "Connection name or ID which points to file path where user defined encryption key is stored.";
        /// <summary>
        /// EncryptServersideUsingKMSMasterKey appears only as text, so renaming that option leaves
        /// this description stale.
        /// </summary>
        public const string PROP_ENCRYPTION_KEY_VARIABLE_DESC = "Variable name which holds user defined encryption key. If Encryption mode is EncryptServersideUsingKMSMasterKey then store KMS MasterKey alias in variable.";
        public const string PROP_ENABLE_SERVERSIDE_ENCRYPT_DESC = "When this option is checked content is encrypted after its uploaded on AWS server. Depending on what option you choose for Encryption mode, Encryption key is used from KMS or generated automatically at AWS server. Data is automatically decrypted once you receive it.";
    }
}
