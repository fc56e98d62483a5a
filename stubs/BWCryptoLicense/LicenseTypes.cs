// Stand-in for the small types of the licensing library that LcMgr calls beside
// BWCryptoLicense: status flags, sources, online-check options and the file event.
using System;

/// <summary>
/// Licence status flags; the values are the ones LcMgr's LicenseStatus2 mirrors.
/// </summary>
[Flags]
public enum LicenseStatus
{
    Valid = 0,
    NotValidated = 1,
    SerialCodeInvalid = 2,
    Expired = 0x10,
    ActivationFailed = 0x40,
    ServiceNotificationFailed = 0x8000,
    Deactivated = 0x40000
}

public enum LicenseCodeStatus
{
    Valid,
    Invalid
}

public enum LicenseSource
{
    File,
    Buffer
}

public enum OnlineCheckMode
{
    Silent,
    Interactive
}

public class OnlineCheckOptions
{
    public OnlineCheckOptions(BWCryptoLicense license)
    {
        License = license;
    }

    public BWCryptoLicense License { get; private set; }
    public string ProductKey { get; set; }
    public string ProductInfo { get; set; }
    public bool Enabled { get; set; }
    public OnlineCheckMode Mode { get; set; }
}

/// <summary>
/// Hands the stored licence data to or from the application; a handler that stores or finds
/// the data sets FoundFlag.
/// </summary>
public class LicenseFileEventArgs : EventArgs
{
    public byte[] Data { get; set; }
    public bool FoundFlag { get; set; }
}

public static class LBUtil
{
    /// <summary>
    /// Double quote: trimmed from the values of the licence data.
    /// </summary>
    public const char SKIPCHAR_DQ = '"';
}
