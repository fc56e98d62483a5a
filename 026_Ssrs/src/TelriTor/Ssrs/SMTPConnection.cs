namespace TelriTor.Ssrs
{
    /// <summary>
    /// SMTP settings handed to ReportGenArgs.SmtpConnection; nothing in the library reads a member of
    /// it yet.
    /// </summary>
    public class SMTPConnection
    {
    }
}
