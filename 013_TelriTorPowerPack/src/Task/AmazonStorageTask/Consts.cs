/*
 * Gathers constants for the Amazon S3 storage task: identity strings, then PROP_..._DESC texts for
 * its settings, such as storage action, storage class, encryption mode, canned permission,
 * per-user grants and where an encryption key comes from. The descriptions also spell out rules
 * the settings follow, so they must change together with the behavior they describe.
 */
namespace TelriTor.PowerPack.Task.AmazonStorageTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=AmazonStorageTask";
        public const string CLASSNAME = "AmazonStorageTask";
        public const string DISPLAY_NAME_BASE = "Amazon S3 Storage Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon S3 Storage Task";
        public const string CONTACT_INFO = "Amazon S3 Storage Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.AmazonStorageTask.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.AmazonStorageTaskUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "Amazon S3 Storage Task can perform various operations for objects stored under Amazon S3 Storage service.";
        /// <summary>
        /// Sync actions compare ModifiedDate and Size, and a target that is the same age or newer
        /// with the same size is skipped. Any other case falls to the Target Overwrite Option. For
        /// example, a 10 KB source against a newer 10 KB target is skipped, while a 12 KB source
        /// goes on to the overwrite rule.
        /// </summary>
        public const string PROP_STORAGE_ACTION_DESC = "Specifies what storage action you want to perform. For Sync actions: compare by ModifiedDate + Size; skip when target is same or newer and same size, otherwise Target Overwrite Option applies.";
        public const string PROP_STORAGE_CLASS_DESC = "Specifies storage class for Amazon S3 object";
        public const string PROP_ENCRYPTION_MODE_DESC = "Specifies encryption mode for Amazon S3 object";
        public const string PROP_PERMISSION_DESC = "Specifies canned permission for Amazon S3 object";
        /// <summary>
        /// Several literals joined by + still form one const string, because every part is a
        /// constant. The grant text uses | between users, = before the permission list, commas
        /// between permissions, and a trailing + or - on each permission, with no suffix read as +.
        /// For example, user2=READ+,WRITE- names two permissions for one user.
        /// </summary>
        public const string PROP_PERMISSION_GRANTS_DESC = "Specifies grants for specified user(s). Use vertical bar to split multiple users and use comma to separate multiple permission for each user. \r\n" +
            "Example: user1=READ+,WRITE+|user2=READ+,WRITE-|user3=FULL \r\n" +
            "User can be valid Email of grantee, Uri of grantee,Display name of grantee or Canonical name of grantee\r\n" +
            "Valid permission types are: READ, WRITE, READ_ACP, WRITE_ACP, FULL\r\n" +
            "Suffix permission type with plus (+) sign to add permission. \r\n" +
            "Suffix permission type with minus (-) sign to add permission\r\n" +
            "If no sign suffixed then it will treated as ADD (+)";
        public const string PROP_ENCRYPTION_KEY_ACCESSMODE_DESC = "Specifies where encryption key is stored. It can be direct value, stored in SSIS variable or stored in file";
        public const string PROP_ENCRYPTION_KEY_DESC = "If encryption key is stored in KMS then set this to Master key ID (i.e alias). If encryption key is provided by customer then set this to key file path.";
        public const string PROP_ENCRYPTION_KEY_FIL_CONNECTION_DESC = "Connection name or ID which points to file path where user defined encryption key is stored.";
        public const string PROP_ENCRYPTION_KEY_VARIABLE_DESC = "Variable name which holds user defined encryption key. If Encryption mode is EncryptServersideUsingKMSMasterKey then store KMS MasterKey alias in variable.";
        public const string PROP_ENABLE_SERVERSIDE_ENCRYPT_DESC = "When this option is checked content is encrypted after its uploaded on AWS server. Depending on what option you choose for Encryption mode, Encryption key is used from KMS or generated automatically at AWS server. Data is automatically decrypted once you receive it.";
    }

}
