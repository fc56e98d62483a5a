/*
 * Constants for the Amazon S3 storage task: identity strings, help and icon resource names, the
 * designer's assembly-qualified type name, and property-grid descriptions for action, storage
 * class, encryption and permission settings. DISPLAY_NAME_TOOLBOX, CONTACT_INFO and DESCRIPTION
 * all start from DISPLAY_NAME_BASE, and ICO_FILE and UI_TYPE_NAME embed CLASSNAME, so renaming
 * either base value changes every derived string. Every member is const, so its value is copied
 * into each assembly that uses it at compile time, and those assemblies must be rebuilt after a
 * change.
 */
using System;
using System.Linq;

namespace TelriTor.PowerPack.Task.AmazonStorageTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=AmazonStorageTask";
        public const string CLASSNAME = "AmazonStorageTask";
     
        public const string DISPLAY_NAME_BASE = "Amazon S3 Storage Task";
        /// <summary>
        /// The "ZS " prefix is joined to the base name, giving "ZS Amazon S3 Storage Task".
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;

        public const string CONTACT_INFO = DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task." + CLASSNAME + ".ico";
        /// <summary>
        /// Resolves to type "TelriTor.PowerPack.AmazonStorageTaskUI". The UI class must carry that
        /// exact name.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack." + CLASSNAME + "UI,TelriTor.PowerPack160.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        /// <summary>
        /// Joined at compile time into "Amazon S3 Storage Task can perform various operations for
        /// objects stored under Amazon S3 Storage service."
        /// </summary>
        public const string DESCRIPTION = 
            DISPLAY_NAME_BASE + " can perform various operations for objects stored under Amazon S3 Storage service.";

         
        /// <summary>
        /// Describes sync as a comparison of ModifiedDate plus Size: a target that is the same or
        /// newer and has an equal size is skipped, and any other case falls to the overwrite
        /// option. The Azure task carries identical wording.
        /// </summary>
        public const string PROP_STORAGE_ACTION_DESC =
            "Specifies what storage action you want to perform. For Sync actions: compare by ModifiedDate + Size; "
            + "skip when target is same or newer and same size, otherwise Target Overwrite Option applies.";

        public const string PROP_STORAGE_CLASS_DESC
            = "Specifies storage class for Amazon S3 object";

        public const string PROP_ENCRYPTION_MODE_DESC
            = "Specifies encryption mode for Amazon S3 object";

        public const string PROP_PERMISSION_DESC
            = "Specifies canned permission for Amazon S3 object";


        /// <summary>
        /// The user-facing text sets out the grant syntax: entries are split by a vertical bar,
        /// each user=permission list is split by commas, and each permission has an optional
        /// trailing + or -, as in user2=READ+,WRITE-. The embedded \r\n sequences break the text
        /// into separate lines.
        /// </summary>
        public const string PROP_PERMISSION_GRANTS_DESC
            = "Specifies grants for specified user(s). Use vertical bar to split multiple users and use comma to separate multiple permission for each user. \r\nExample: user1=READ+,WRITE+|user2=READ+,WRITE-|user3=FULL " +
              "\r\nUser can be valid Email of grantee, Uri of grantee,Display name of grantee or Canonical name of grantee"
              + "\r\nValid permission types are: READ, WRITE, READ_ACP, WRITE_ACP, FULL"
              + "\r\nSuffix permission type with plus (+) sign to add permission. " +
              "\r\nSuffix permission type with minus (-) sign to add permission"+
              "\r\nIf no sign suffixed then it will treated as ADD (+)"
            ;

        
        public const string PROP_ENCRYPTION_KEY_ACCESSMODE_DESC = "Specifies where encryption key is stored. It can be direct value, stored in SSIS variable or stored in file";
        public const string PROP_ENCRYPTION_KEY_DESC = "If encryption key is stored in KMS then set this to Master key ID (i.e alias). If encryption key is provided by customer then set this to key file path.";
        public const string PROP_ENCRYPTION_KEY_FIL_CONNECTION_DESC = "Connection name or ID which points to file path where user defined encryption key is stored.";
        public const string PROP_ENCRYPTION_KEY_VARIABLE_DESC = "Variable name which holds user defined encryption key. If Encryption mode is EncryptServersideUsingKMSMasterKey then store KMS MasterKey alias in variable.";
        public const string PROP_ENABLE_SERVERSIDE_ENCRYPT_DESC = "When this option is checked content is encrypted after its uploaded on AWS server. Depending on what option you choose for Encryption mode, Encryption key is used from KMS or generated automatically at AWS server. Data is automatically decrypted once you receive it.";
    }

}
