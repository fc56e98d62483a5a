// Stand-in for the licensing library's licence class (BWCryptoLicense) that LcMgr and LcInfo
// call. The library is not served by any registry. This stand-in cannot verify a licence or
// trial code, so it finds none valid, ever; every call that would go to the licence server is
// refused. Files and the load/save events work as LcMgr expects, so the refusal comes from the
// check itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public class BWCryptoLicense
{
    const string REFUSED = "The licence server refused the request.";
    const char ORDER_KEY_SEPARATOR = '#';

    public static string SSIS_CLUSTERID_RUNTIME;

    readonly Dictionary<LicenseStatus, Exception> _errors = new Dictionary<LicenseStatus, Exception>();
    string _licenseCode;

    public BWCryptoLicense()
    {
        LicenseStatus = LicenseStatus.NotValidated;
        LicenseSource = LicenseSource.File;
    }

    public BWCryptoLicense(object proxyInfo) : this()
    {
        ProxyInfo = proxyInfo;
    }

    public event EventHandler<LicenseFileEventArgs> LicenseFileLoadEvent;
    public event EventHandler<LicenseFileEventArgs> LicenseFileSaveEvent;

    public object ProxyInfo { get; set; }
    public string OrderKeyPublicB64 { get; set; }
    public string OrderKeyPrivate { get; set; }
    public string UrlBase { get; set; }
    public string CryptVector { get; set; }
    public string LicenseFile { get; set; }
    public LicenseSource LicenseSource { get; set; }
    public LicenseStatus LicenseStatus { get; private set; }

    /// <summary>
    /// Data that a valid code carries ("name=value" lines); none without a valid code.
    /// </summary>
    public string ExtraData { get; private set; }
    public int LicenseNum { get; private set; }
    public bool HasDateExpires { get; private set; }
    public DateTime DateExpires { get; private set; }
    public DateTime dtGenerated { get; private set; }
    public int UsageCurrent { get; private set; }
    public int UsageMaximum { get; private set; }
    public int Activations { get; private set; }
    public bool LicenseTypeTrial { get; private set; }
    public bool IsEvaluation { get; private set; }
    public bool IsTimeLimited { get; private set; }
    public bool HasLicensePeriod { get; private set; }

    /// <summary>
    /// Setting a licence code validates it; an order key (fields joined by '#') needs the
    /// licence server, which refuses.
    /// </summary>
    public string LicenseCode
    {
        get { return _licenseCode; }
        set
        {
            _licenseCode = value;
            if (string.IsNullOrEmpty(value) || IsLicenseCode(value))
                Validate();
            else
                Fail(LicenseStatus.ActivationFailed, new Exception(REFUSED));
        }
    }

    public static bool IsLicenseCode(string code)
    {
        return !string.IsNullOrEmpty(code) && code.IndexOf(ORDER_KEY_SEPARATOR) < 0;
    }

    public static bool IsRunningInAzureCluster()
    {
        // The stand-in runs on no cluster node.
        return false;
    }

    public static string GetClusterIdFromEnv()
    {
        return null;
    }

    public void Check()
    {
        Validate();
    }

    public LicenseCodeStatus ApplyLicenseCode(string code)
    {
        LicenseCode = code;
        return LicenseStatus == LicenseStatus.Valid ? LicenseCodeStatus.Valid : LicenseCodeStatus.Invalid;
    }

    /// <summary>
    /// Reads the stored code: first from the load event's handler, else from LicenseFile.
    /// Returns false when nothing is stored.
    /// </summary>
    public bool ReadLicense()
    {
        var e = new LicenseFileEventArgs();
        LicenseFileLoadEvent?.Invoke(this, e);
        byte[] data = e.FoundFlag ? e.Data : null;
        if (data == null && LicenseSource == LicenseSource.File && File.Exists(LicenseFile))
            data = File.ReadAllBytes(LicenseFile);
        if (data == null)
        {
            LicenseStatus = LicenseStatus.NotValidated;
            return false;
        }
        LicenseCode = Encoding.UTF8.GetString(data).Trim();
        return true;
    }

    /// <summary>
    /// Loads the current code; only a valid one would be stored.
    /// </summary>
    public void LoadLicense()
    {
        Validate();
        if (LicenseStatus == LicenseStatus.Valid)
            WriteLicense();
    }

    /// <summary>
    /// Stores the code through the save event's handler, else in LicenseFile.
    /// </summary>
    public void WriteLicense()
    {
        var e = new LicenseFileEventArgs { Data = Encoding.UTF8.GetBytes(LicenseCode ?? "") };
        LicenseFileSaveEvent?.Invoke(this, e);
        if (e.FoundFlag || LicenseSource != LicenseSource.File || string.IsNullOrEmpty(LicenseFile))
            return;
        string dir = Path.GetDirectoryName(LicenseFile);
        if (!string.IsNullOrEmpty(dir))
            Directory.CreateDirectory(dir);
        File.WriteAllBytes(LicenseFile, e.Data);
    }

    public bool LicenseExpired()
    {
        return (LicenseStatus & LicenseStatus.Expired) == LicenseStatus.Expired;
    }

    public Exception GetLicenseException(LicenseStatus status)
    {
        foreach (var item in _errors)
            if ((status & item.Key) == item.Key)
                return item.Value;
        return null;
    }

    public Hashtable GetValuesAsHashtable(char skipChar)
    {
        var ht = new Hashtable();
        if (string.IsNullOrEmpty(ExtraData)) return ht;
        foreach (string line in ExtraData.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
        {
            int idx = line.IndexOf('=');
            if (idx <= 0) continue;
            ht[line.Substring(0, idx).Trim(skipChar, ' ')] = line.Substring(idx + 1).Trim(skipChar, ' ');
        }
        return ht;
    }

    public string GetOrderLine(string name, char skipChar)
    {
        return GetValuesAsHashtable(skipChar)[name] as string ?? string.Empty;
    }

    public bool CheckOnline(OnlineCheckOptions options)
    {
        Fail(LicenseStatus.ServiceNotificationFailed, new Exception(REFUSED), false);
        return false;
    }

    public string GetRenewKeyForSubscription(string sku, string subscriptionRefNum, string keyNum, string orderKeyPrivate)
    {
        Fail(LicenseStatus.ActivationFailed, new Exception(REFUSED), false);
        return null;
    }

    public string DeactivateLicenseOnline()
    {
        Fail(LicenseStatus.Deactivated, new Exception(REFUSED), false);
        return string.Empty;
    }

    /// <summary>
    /// Data for offline deactivation, which only a valid licence has.
    /// </summary>
    public string GetRenewDataText()
    {
        return LicenseStatus == LicenseStatus.Valid ? LicenseCode : string.Empty;
    }

    public void RegisterMachine()
    {
        throw new Exception(REFUSED);
    }

    public void UnRegisterMachine()
    {
        throw new Exception(REFUSED);
    }

    public void RegisterVersion(string sku)
    {
        throw new Exception(REFUSED);
    }

    public int RegisterTrial(bool serverSide)
    {
        throw new Exception(REFUSED);
    }

    /// <summary>
    /// A code for this machine: a hash of the machine name, as Base64.
    /// </summary>
    public string _BLB_GetMachineCode()
    {
        using (var sha = SHA256.Create())
        {
            byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName.ToUpperInvariant()));
            byte[] code = new byte[10];
            Array.Copy(hash, code, code.Length);
            return Convert.ToBase64String(code);
        }
    }

    public string ConvertMachineCodeToBase32(string machineCode)
    {
        const string alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567";
        byte[] data = Convert.FromBase64String(machineCode);
        var sb = new StringBuilder();
        int buffer = 0, bits = 0;
        foreach (byte b in data)
        {
            buffer = (buffer << 8) | b;
            bits += 8;
            while (bits >= 5)
            {
                sb.Append(alphabet[(buffer >> (bits - 5)) & 31]);
                bits -= 5;
            }
        }
        if (bits > 0)
            sb.Append(alphabet[(buffer << (5 - bits)) & 31]);
        return sb.ToString();
    }

    public string Encrypt(string text)
    {
        using (Aes aes = CreateAes())
        using (ICryptoTransform t = aes.CreateEncryptor())
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            return Convert.ToBase64String(t.TransformFinalBlock(data, 0, data.Length));
        }
    }

    public string Decrypt(string text)
    {
        using (Aes aes = CreateAes())
        using (ICryptoTransform t = aes.CreateDecryptor())
        {
            byte[] data = Convert.FromBase64String(text);
            return Encoding.UTF8.GetString(t.TransformFinalBlock(data, 0, data.Length));
        }
    }

    Aes CreateAes()
    {
        Aes aes = Aes.Create();
        using (var sha = SHA256.Create())
        using (var md5 = MD5.Create())
        {
            byte[] vector = Encoding.UTF8.GetBytes(CryptVector ?? string.Empty);
            aes.Key = sha.ComputeHash(vector);
            aes.IV = md5.ComputeHash(vector);
        }
        return aes;
    }

    /// <summary>
    /// No code can be verified here, so a non-empty code is always refused.
    /// </summary>
    void Validate()
    {
        if (string.IsNullOrEmpty(_licenseCode))
            LicenseStatus = LicenseStatus.NotValidated;
        else
            Fail(LicenseStatus.SerialCodeInvalid, new Exception("The licence code could not be verified (SerialCodeInvalid)."));
    }

    void Fail(LicenseStatus status, Exception ex, bool setStatus = true)
    {
        _errors[status] = ex;
        if (setStatus)
            LicenseStatus = status;
    }
}
