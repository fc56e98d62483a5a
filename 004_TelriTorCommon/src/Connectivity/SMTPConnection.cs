// The SMTP connection, in no part: written from its callers (the SMTP connection manager and its
// editor page, the HTML Email Task, the report engine's e-mail). Its settings are a connection
// string (SmtpServer, Port, UserName, Password, EnableSsl, EnableAnonymousAuth, Timeout in
// milliseconds, TestEmail); it sends through System.Net.Mail.
using System;
using System.Net;
using System.Net.Mail;

namespace TelriTor.Common.Connectivity
{
    public class SMTPConnection : ConnectionPropBag, ICloneable
    {
        private SmtpClient _client;

        public SMTPConnection() : base(null, null)
        {
            Port = 25;
            Timeout = 100000;
            FuncConnStringToProps = LoadSettings;
            FuncPropsToConnString = SaveSettings;
        }

        public string SmtpServer { get; set; }
        public int Port { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool EnableSsl { get; set; }
        public bool EnableAnonymousAuth { get; set; }
        public int Timeout { get; set; }
        public string TestEmail { get; set; }

        private void LoadSettings(string connStr)
        {
            var lookup = GetConnectionStringLookup(connStr);
            SmtpServer = CommonUtil.GetConnParameter(lookup, "SmtpServer", "");
            Port = CommonUtil.GetSafeInt(CommonUtil.GetConnParameter(lookup, "Port", 25), 25);
            UserName = CommonUtil.GetConnParameter(lookup, "UserName", "");
            Password = CommonUtil.GetConnParameter(lookup, "Password", Password);
            EnableSsl = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(lookup, "EnableSsl", false));
            EnableAnonymousAuth = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(lookup, "EnableAnonymousAuth", false));
            Timeout = CommonUtil.GetSafeInt(CommonUtil.GetConnParameter(lookup, "Timeout", 100000), 100000);
            TestEmail = CommonUtil.GetConnParameter(lookup, "TestEmail", "");
            LoadPropertiesFromConnectionString(connStr, lookup);
        }

        private string SaveSettings(bool hideSensitive)
        {
            string str = "";
            AddPair(ref str, "SmtpServer", SmtpServer);
            AddPair(ref str, "Port", Port);
            AddPair(ref str, "UserName", UserName);
            if (!hideSensitive)
                AddPair(ref str, "Password", Password);
            AddPair(ref str, "EnableSsl", EnableSsl);
            AddPair(ref str, "EnableAnonymousAuth", EnableAnonymousAuth);
            AddPair(ref str, "Timeout", Timeout);
            AddPair(ref str, "TestEmail", TestEmail);
            return CreateConnectionStringFromProperties(hideSensitive, str);
        }

        /// <summary>
        /// Sets up the SMTP client; SMTP has no session to open before a message is sent.
        /// </summary>
        public bool Connect()
        {
            _client = new SmtpClient(SmtpServer, Port) { EnableSsl = EnableSsl, Timeout = Timeout };
            if (!EnableAnonymousAuth && !string.IsNullOrEmpty(UserName))
                _client.Credentials = new NetworkCredential(UserName, Password);
            return true;
        }

        public void Disconnect()
        {
            if (_client != null)
                _client.Dispose();
            _client = null;
        }

        /// <summary>
        /// Sends one message. Addresses are comma separated, attachments are file paths separated
        /// by '|', priority is a MailPriority name (Normal, Low, High); an empty Reply-To leaves
        /// replies to From.
        /// </summary>
        public void SendEmail(string from, string to, string subject, string body, string cc, string bcc, bool isHtml, string priority, string attachFiles, string replyTo)
        {
            using (var msg = new MailMessage())
            {
                msg.From = new MailAddress(from);
                AddAddresses(msg.To, to);
                AddAddresses(msg.CC, cc);
                AddAddresses(msg.Bcc, bcc);
                AddAddresses(msg.ReplyToList, replyTo);
                msg.Subject = subject;
                msg.Body = body;
                msg.IsBodyHtml = isHtml;
                msg.Priority = string.IsNullOrEmpty(priority) ? MailPriority.Normal : (MailPriority)Enum.Parse(typeof(MailPriority), priority, true);
                // Each attachment names itself with a Content-ID (Mono's attachments have none
                // unless given one), so receivers that list parts by ID find it.
                foreach (var file in (attachFiles ?? "").Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
                    msg.Attachments.Add(new Attachment(file.Trim()) { ContentId = Guid.NewGuid().ToString("N") });
                if (_client == null)
                    Connect();
                _client.Send(msg);
            }
        }

        private static void AddAddresses(MailAddressCollection list, string addresses)
        {
            if (!string.IsNullOrWhiteSpace(addresses))
                list.Add(addresses);
        }

        public object Clone()
        {
            var copy = new SMTPConnection();
            copy.ConnectionString = ConnectionStringFull;
            copy.Logger = Logger;
            return copy;
        }
    }
}
