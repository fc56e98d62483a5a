/*
 * Two exception types that only pass a message to Exception, so callers can catch license errors
 * by type.
 */
using System;

namespace TelriTor.Common
{
    public class TrialLicenseCannotBeDeactivedException : Exception
    {
        public TrialLicenseCannotBeDeactivedException(string msg) : base(msg) { }
    }

    public class LicenseException : Exception
    {
        public LicenseException(string msg) : base(msg) { }
    }
}
