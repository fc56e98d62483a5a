// Stand-in for Nemiro.OAuth.LoginForms (the login window of the Nemiro.OAuth library), which no
// registry serves here.
using System.Windows.Forms;

namespace Nemiro.OAuth.LoginForms
{
    /// <summary>
    /// The window in which a user signs in to a provider; it holds the client and its token.
    /// </summary>
    public class Login : Form
    {
        public Login(OAuthBase client)
        {
            Client = client;
        }

        public OAuthBase Client { get; private set; }

        public AccessToken AccessToken { get { return Client.AccessToken; } }
    }
}
