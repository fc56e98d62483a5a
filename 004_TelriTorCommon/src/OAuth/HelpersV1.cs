using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security;
using System.Web;
using Nemiro.OAuth.LoginForms;
using Nemiro.OAuth;

namespace TelriTor.Common.OAuth
{
}
