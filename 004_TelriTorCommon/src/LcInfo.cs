/*
 * Carries the result of a license check: identity and order details, the SKU, usage counters, an
 * optional expiry date and validity flags. Edition, IsSubscription, IsWorkstationOnly and
 * RemainingDays are worked out from these fields on every read. The registration and trial methods
 * cast License to BWCryptoLicense and call it. ValidateTrial combines the cast license's trial
 * registration count with RemainingDays. A static helper builds the text shown when offline
 * registration is needed.
 */
using System;

namespace TelriTor.Common
{
    public class LcInfo
    {
        /// <summary>
        /// Set once, in the constructor, to local time, and it has no setter.
        /// </summary>
        DateTime lastChecked;
        /// <summary>
        /// RegisterMachine, RegisterVersion, UnRegisterMachine and ValidateTrial cast this to
        /// BWCryptoLicense. Any other object makes them throw InvalidCastException, and null makes
        /// them throw NullReferenceException.
        /// </summary>
        public object License;
        string _edition;

        public string Status;
        public int MaxActivations;

        public DateTime DateGenerated;
        public string ValidationError;  //Validation Message if Invalid
        public bool IsValid;

        public string Name;
        public string Email;
        public string Owner;
        public string OrderNum;
        public string LicenseNum;
        public string CustCode;
        public string Product;
        public string SKU;
        

        public int Units;

        public string SubscriptionRefNum;
        public string KeyNum;

        public int MaxUsageDays;
        public int CurrentUsageDays;
        
        public const string PROP_CurrentUsageDays = "CurrentUsageDays";

        public DateTime? DateExpires;
        /// <summary>
        /// Kept separately from DateExpires, and RemainingDays checks both of them.
        /// </summary>
        public bool HasDateExpires; 

        public bool IsTrial;
        public bool IsExpired;

        public LicenseType LicenseType;

        public LcInfo()
        {
            lastChecked=DateTime.Now;
        }
        public DateTime LastChecked
        {
            get { return lastChecked; }
        }
        /// <summary>
        /// When no edition has been stored and the license is valid and not a trial, this reports
        /// "Full". Otherwise it returns whatever was stored, which may be null or empty.
        /// </summary>
        public string Edition
        {
            get {
                    if (string.IsNullOrEmpty(_edition))
                    {
                        if (IsValid && !IsTrial)
                            return "Full";
                    }
                    return _edition;
            }
            set { _edition = value; }
        }
        /// <summary>
        /// The suffix test is case-sensitive, and a null SKU counts as not a subscription.
        /// </summary>
        public bool IsSubscription
        {
            get
            {
                if (SKU!=null)        
                  return SKU.EndsWith("_RENT");
                else
                  return false;
            }
            
        }
        //Is Workstation only license
        public bool IsWorkstationOnly { get {
                // The underscores on both sides are required, so a SKU ending in "_WKS" with
                // nothing after it does not count as workstation-only.
                if (SKU!=null)
                    return SKU.Contains("_WKS_");
                else return false;
            }
        }

        /// <summary>
        /// The date-based branch applies only when the license is a subscription or HasDateExpires
        /// is set, and DateExpires also has a value. It returns whole days until expiry, truncated
        /// toward zero, so 2 days and 20 hours gives 2 and a past date gives a negative number.
        /// Otherwise the result is MaxUsageDays minus CurrentUsageDays; for example, 30 and 12 give
        /// 18.
        /// </summary>
        public int RemainingDays { 
            get {
                    if (IsSubscription || HasDateExpires)
                    {
                        if (DateExpires.HasValue)
                        {
                            var rem = DateExpires - DateTime.Now;
                            return rem.Value.Days;
                        }
                    }
                    return MaxUsageDays - CurrentUsageDays;
                
               }
        }

        /// <summary>
        /// msgPrefix is prepended exactly as given, with no separator. extraError is appended under
        /// an error heading only when it is non-empty.
        /// </summary>
        public static string GetOfflineErrorMessage(string machineName, string machineHash, string licenseCode, string msgPrefix = "", string extraError = "")
        {
            string msg = msgPrefix + "This product is not registered yet OR Product does not support offline registration mode !" +
                         "\n\nFor Offline Registration:" +
                         "\n\nTo complete the registration please login to the purchase portal with your email address and then:"+
                         "\n-Generate an offline license code by providing the data below"+
                         "\n-Enter your activation code in the license manager." +
                         "\nYou can also use License app to generate license code on another computer and register offline to save 1 trial activation." +
                         "\n\n---------------------------------------------------------------------"+
                         "\nLICENSE CODE		: "+licenseCode +
                         "\n---------------------------------------------------------------------"+
                         "\nOFFLINE REGISTRATION INFO" +
                         "\n\nMACHINE NAME		: " + machineName +
                         "\nMACHINE HASH		: " + machineHash +
                         "\n\nFor Support Please email: support@vendor.example"+
                         "\nOr visit: www.vendor.example/support";
                        

            if (!string.IsNullOrEmpty(extraError))
                msg += "\n\nERROR INFO: \n" + extraError;

            return msg;

        }

        /// <summary>
        /// Does nothing for non-trial licenses. Outside the cluster it only registers the version.
        /// Inside the cluster it subtracts the count from RegisterTrial(true) from RemainingDays
        /// and throws when the result is zero or less; for example, 14 remaining and 14 registered
        /// gives 0, which throws.
        /// </summary>
        public void ValidateTrial()
        {
            
            if (!IsTrial) return;

            // The cast runs before the branch, so a License of another type throws on both paths.
            var lcModel = (BWCryptoLicense) License;
            
            //additional server side registration - server way of preventing machine from re-activating

            if (!BWCryptoLicense.IsRunningInAzureCluster()) 
                //if not running side Azure then attempt only client side (non-azure cluster) validation
                RegisterVersion(); //Version Register  
            else  //if Running inside Azure then attempt with server side +  client side validation
            {

                var registeredDays = lcModel.RegisterTrial(true);
                int usedDays = RemainingDays - registeredDays;
                if (usedDays <= 0)
                    throw new Exception("License Error ~ Trial Period Expired ! Days Remaining: " + usedDays.ToString() + ".");

            }
            
        }
        /// <summary>
        /// The "On" line shows IsValid and "Activation Used" shows CurrentUsageDays. RemainingDays
        /// reads the clock, so the text changes over time for dated licenses.
        /// </summary>
        public override string ToString()
        {
            return string.Format(@"Registered User: {0} {1}
Date:     {2}
Order #:  {3}
SKU:      {4}
On:       {5} 
Expired: {6}
Remaining Days: {7}
Activation Used: {8}
Product : {9}",Name,Email,DateGenerated,OrderNum,SKU, IsValid,IsExpired,RemainingDays,CurrentUsageDays,Product);

        }

        public void RegisterMachine()
        {
            ((BWCryptoLicense)License).RegisterMachine();  //Additional Machine Register
        }
        /// <summary>
        /// Passes the current SKU to the license object's version registration.
        /// </summary>
        public void RegisterVersion()
        {
            ((BWCryptoLicense) License).RegisterVersion(SKU); //Version Register  
        }

        public void UnRegisterMachine()  //in case you want to allow moving license
        {
           ((BWCryptoLicense)License).UnRegisterMachine();//DeActivate a Machine
        }     

    }
}
