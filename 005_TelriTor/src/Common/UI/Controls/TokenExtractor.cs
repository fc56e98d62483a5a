/*
 * Gets an OAuth token for a Login form by one of two routes. RetryToken is the entry point: it
 * shows warnings, then either runs a loopback sign-in through OAuthLoopbackProcessor,
 * synchronously or on a background task, or opens the login URL in the external browser. In the
 * second case it polls the window titles of all running processes once a second for a localhost
 * redirect that carries the code. Both routes can disable and relabel ButtonGetToken while they
 * wait and restore its text when done, and both report the result through an optional callback. UI
 * updates from worker threads are marshalled through the parent control passed to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Nemiro.OAuth;
using Nemiro.OAuth.LoginForms;
using TelriTor.Common.OAuth;

namespace TelriTor.Common.UI.Controls
{
    /// <summary>
    /// THis class has ability to extract OAuth token directly from Full Browser URL.
    /// </summary>
    public partial class TokenExtractor
    {
        /// <summary>
        /// When false, ScanTokenInAllOpenWindows returns null straight away, so the polling loop
        /// can only end by timeout, by CancelRetry or by manual entry.
        /// </summary>
        public bool AutoExtract = true;
        public Button ButtonGetToken;
        /// <summary>
        /// InRetryWait is true while the polling loop in ProcessOAuth runs. CancelRetry, when true,
        /// ends that wait at the next one-second tick. Both are reset in ProcessOAuth's finally
        /// block.
        /// </summary>
        public bool InRetryWait, CancelRetry;
        /// <summary>
        /// Used by RunOnUi to marshal calls onto the UI thread, and by BringConnFrmToFront to find
        /// the form to raise.
        /// </summary>
        private Control _parentCtrl;

        public TokenExtractor(Control parent)
        {
            _parentCtrl = parent;
            if (parent == null)
            {
                throw new ArgumentNullException("VvGugYfBdV");
            }
        }

        /// <summary>
        /// Wraps RetryToken and unpacks the token. Both outputs stay empty strings unless
        /// RetryToken succeeds and the form's AccessToken is an OAuth2AccessToken. frmGen must be a
        /// Login, or the cast throws.
        /// </summary>
        public bool RetryOAuth2Token(Form frmGen, out string accessToken, out string refreshToken)
        {
            accessToken = "";
            refreshToken = "";
            Login frmLogin = (Login)frmGen;
            OAuthBase c = frmLogin.Client;
            var isSuccess = RetryToken(frmGen);
            if (isSuccess)
            {
                var oauth2accesstoken = frmLogin.AccessToken as OAuth2AccessToken;
                if (oauth2accesstoken != null)
                {
                    accessToken = oauth2accesstoken.Value;
                    refreshToken = oauth2accesstoken.RefreshToken;
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// Both warnings below are informational; their return values do not change the flow. The
        /// route is chosen at the end: the loopback route runs only when the client has
        /// UseLoopbackUrlForDefault and its ReturnUrl is empty or a loopback URL. Every other case
        /// goes to the browser-polling route.
        /// </summary>
        public bool RetryToken(Form frmGen, Action<Form, NameValueCollection> ProcessTokenCallback = null, bool async = false)
        {
            Login frmLogin = (Login)frmGen;
            OAuthBase c = frmLogin.Client;
            string path;
            if (WebUtil.GetDefaultBrowser(out path) == BrowserApplication.Internet_Explorer)
            {
                // Shown only when the system default browser is Internet Explorer.
                var answer = UIHelper.ShowWarning("VB1RJlhtj7dyBamWJk7Q0EPumGsoQ5vzVX+p69XjDpF/92MT+OV90+PWXYchc94X4BvTky3FPjyE0/mOKv6cRVa2bDYoepTDFAQrFmoUnSi3RG0mG5oZ");
            }

            if (c.AuthorizeInFullBrowser)
            {
                if (!string.IsNullOrEmpty(c.CustomWarningForFullMode))
                {
                    // The client's own warning text for full-browser mode is shown after two
                    // literal substitutions.
                    UIHelper.ShowInformation(c.CustomWarningForFullMode.Replace(
                            "VQmnE4CYDYkfrpq92e5WPWswGiRy",
                            "wXSM4VH+TOyRd0OKp/hm")
                        .Replace("UN89TEyAg9zstQkf63Q+IBvXA29mjFX7ulrgEyDFfvH5KJ1HRYbjMRO2VNnDuIiWgkylGmd9ncdtsQl4JtNCTLmu+z+/RMAFYV7N97WSkT18kw==",
                            "MGo9PYu1UDqiJJC/fRxn"));
                }
            }

            // Warns about the configured return URL only when it starts with one literal prefix
            // and does not contain another, compared in lower case.
            if (frmLogin != null && frmLogin.Client != null && !string.IsNullOrEmpty(frmLogin.Client.ReturnUrl) &&
                frmLogin.Client.ReturnUrl.StartsWith("A9WeKX4C7oLY1X6lrdb2") &&
                !frmLogin.Client.ReturnUrl.ToLowerInvariant().Contains("umNV0rVwXbCvKqPi+RrczThuPl/ho6FN7UYhHJdmeJw="))
            {
                var a = UIHelper.ShowWarning("b5PDBBWKxq7XAwdWWTFh0s8S1oVIo4h81/MwtTRfWDhVp/EIJhh7jj2+n3w1XrwmIJPlaN2j8d/C5e3PrnQQ3gSj1bvxzXFkz35kOqBsSTJz5g==" + frmLogin.Client.ReturnUrl + "IfG/KrUb/GfBLcbf3bZajEEAKDnyXns0lnr9LMMSDIjh92AP6N54dbFVJufsz1GiZAoF4gXDlO6lPGTVwXp+cSzYCNZN/Vtio/YpAdxxahJkMlznKW9AQdBhizA0Fl1/+klqJe2lLsaJ+t6GI8ls99t3tI+gN4FDQ0edh01bOOHw1I0iLgjIpzqlAcNoM5RMSAxWdVwA6bDHEu/d4MJNPB7XchgNEQMnK9Q5aWE2jpp67hvtvvR3mXdrDXYF3i9HEguVO8pJMFBfKPj/6AVigbxNCTALrshG/z7RpslX0WHoyA==", false, null);
            }

            // Both conditions must hold. If UseLoopbackUrlForDefault is set but ReturnUrl is some
            // non-loopback URL, control falls through to ProcessOAuth.
            if (c.UseLoopbackUrlForDefault)
                if (String.IsNullOrEmpty(c.ReturnUrl) || OAuthLoopbackProcessor.IsLoopbackUrl(c.ReturnUrl))
                    return ProcessOAuthUsingLoopback(frmLogin, ProcessTokenCallback, async);

            return ProcessOAuth(frmLogin, ProcessTokenCallback);
        }

        /// <summary>
        /// Copies the OAuth2 client settings into OAuthLoopbackParams, with a 60-second sign-in
        /// timeout. When async is true, the browser sign-in runs on a Task and this method returns
        /// right away with success usually still false, so the caller must rely on
        /// ProcessTokenCallback for the real result. When async is false it blocks the UI thread
        /// until sign-in ends.
        /// </summary>
        private bool ProcessOAuthUsingLoopback(Form frmGen, Action<Form, NameValueCollection> ProcessTokenCallback = null, bool async = true)
        {
            bool success = false;
            
            string origButtonText = null;

            // The loopback route requires an OAuth2Client; any other client type makes this cast
            // throw.
            OAuth2Client c = (OAuth2Client)((Login)frmGen).Client;
            var loginRedirectUrl = ((Login)frmGen).Client.ReturnUrl;

            var param = new OAuthLoopbackParams
            {
                SigninTimeout = 60,
                ClientID = c.ApplicationId,
                ClientSecret = c.ApplicationSecret,
                EnableCodeVerifier = c.EnableCodeVerifier,
                ExtraAuthAttr = c.ExtraAuthAttr,
                ExtraTokenAttr = c.ExtraTokenAttr,
                CodeVerifier = c.CodeVerifier,
                AuthorizationEndpoint = c.AuthorizationUrlOriginal,
                TokenEndpoint = c.AccessTokenUrlOriginal,
                Scopes = c.GetMergedScopes(true),
                RedirectUrl = loginRedirectUrl,
            };

            OAuthLoopbackProcessor proc = new OAuthLoopbackProcessor(param);
            PerformCodeExchangeDelegate performExchangeHandler = HandlePerformCodeExchange;
            // The handler is stored on the same param object the processor was built from.
            param.PerformCodeExchangeHandler = performExchangeHandler;

            if (ButtonGetToken != null)
            {
                ButtonGetToken.Enabled = false;
                origButtonText = ButtonGetToken.Text;

                // In synchronous mode the UI thread is about to block, so pending messages are
                // pumped to repaint the disabled button first.
                if (!async) UIHelper.DoEvents();

                // Progress can be reported from a worker thread, so button updates go through
                // RunOnUi. A null exception shows the waiting text; otherwise the exception
                // message is shown with a suffix.
                param.ProgressCallback = (elapsedSeconds, ex) => RunOnUi(() =>
                {
                    if (ex == null)
                    {
                        ButtonGetToken.Text = "VOUqC3fDznu7fFB1X37CGOFx55NLptIFApTQ";
                    }
                    else
                    {
                        ButtonGetToken.Text = ex.Message + "UESteU/rS9akSqvFpoobWLP2NnWE9twt3XuRcNuTFh2i";
                    }

                    if (!async) UIHelper.DoEvents();
                });
            }

            // Stores the token on the client and sets success only for a non-null result whose
            // IsSuccessfully is true. A null result leaves success false.
            Action loginAction = () =>
            {
                var res = proc.TryAcquireTokenUsingBrowser();
                if (res == null)
                    return;

                if (res.IsSuccessfully)
                {
                    c.AccessToken = res;
                    success = true;
                }
            };

            // Restores the button only if it was captured earlier (origButtonText is set only when
            // ButtonGetToken existed). It then hands the callback either the token as name/value
            // pairs or null on failure.
            Action finishAction = () =>
            {
                if (ButtonGetToken != null && origButtonText != null)
                {
                    ButtonGetToken.Enabled = true;
                    ButtonGetToken.Text = origButtonText;
                }

                if (ProcessTokenCallback != null)
                    ProcessTokenCallback(frmGen, success ? c.AccessToken.ToNameValueCollection() : null);
            };

            if (async)
            {
                // On failure, the error dialog and button reset are queued to the UI thread first.
                // The finally block then queues finishAction, and BeginInvoke runs them in that
                // order, so the callback always comes after the error dialog is queued.
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        loginAction();
                    }
                    catch (Exception invalidSignInException)
                    {
                        RunOnUi(() =>
                        {
                            UIHelper.ShowError(
                                "EMLviXRQG/v1GYvSZwQaVsbV/+UlI2h89dFQnEY2rIM4B/LoSH2Mmt4EfY0J8wr8f/nU7e2N/XiTekGWXdssLfW+i+4rtXMW" + invalidSignInException.Message,
                                null);
                            if (ButtonGetToken != null && origButtonText != null)
                            {
                                ButtonGetToken.Enabled = true;
                                ButtonGetToken.Text = origButtonText;
                            }
                        });
                    }
                    finally
                    {
                        RunOnUi(finishAction);
                    }
                });
            }
            else
            {
                try
                {
                    loginAction();
                }
                catch (Exception invalidSignInException)
                {
                    UIHelper.ShowError(
                        "JnRRv3SsMS/ih3Ci3TmwrmeiFDXhUqUISlqcGkx9tVKjVVYWfYTVxWx6892PQuq290SxtTqkOAKleBr3b3RxIV5fLdA6xKLm" + invalidSignInException.Message,
                        null);
                    if (ButtonGetToken != null && origButtonText != null)
                    {
                        ButtonGetToken.Enabled = true;
                        ButtonGetToken.Text = origButtonText;
                    }
                }
                finally
                {
                    finishAction();
                }

                // Lets queued UI messages, such as the restored button text, be processed before
                // returning.
                UIHelper.DoEvents();
            }

            return success;
        }

        /// <summary>
        /// Opens the authorization URL in the external browser and polls for the code. Each tick
        /// takes about one second (Thread.Sleep(1000)) and the wait is capped at 60 ticks. The
        /// finally block always resets the retry flags and the button and fires the callback,
        /// whether the method returns success, false or throws.
        /// </summary>
        private bool ProcessOAuth(Login c, Action<Login, NameValueCollection> ProcessTokenCallback = null)
        {
            var origButtonText = ButtonGetToken.Text;
            Color origButtonColor = ButtonGetToken.ForeColor;
            try
            {
                // In embedded-browser mode the user must confirm the switch first. Answering no or
                // cancel returns false, though the finally block still runs.
                if (!c.Client.AuthorizeInFullBrowser)
                    if (!UIHelper.ShowYesNoCancel(
                            "XUv1jlIikOvBuf0TJGMLNJqTXpYH7RerqKXu/M50QXjhKJwRsflpD1Qltvqav4BuzO+Wkcz77dTt8GZvK+9D/JKZfxUXhV0A4QRnpXG2PjFDXJPGu7zvxzgAIMNgUmg3ADf2SKyoB+GrZp85STImIHO+TXRctm8efyH2ZTol42aOlitUodDOWeqy2KuA5f7R0NLrzQtiN41pEGgSoY/RiCN1l3Bk/6Ym4UxVys5xcPKU8dPvt/7YHATIqec76chGIwsDeT7cd1kO20efgHz2t2jd5SAFFa2IDkdtMSufneavyvGwclWeq0V/G45HM4H5",
                            "z6lK0tacvoiXayWMWgs3ZQ==", null))
                        return false;

                var ologin = c.AuthorizationUrl;
                // If the login form recorded URL calls, the first one is opened instead of the
                // plain authorization URL.
                if (c.UrlCalls != null && c.UrlCalls.Count > 0) ologin = c.UrlCalls[0].AbsoluteUri;
                ProcessHelper.OpenLink(ologin);


                // The value of one query-string parameter of the opened URL, defaulting to empty.
                // It is the substring a browser window title must contain to be treated as the
                // redirect page.
                var code = WebUtil.GetQueryStringValue<string>(ologin, "iyYrAmZfDxXj37nRiPUL", "");

                DateTime startTime = DateTime.Now;

                int seconds = 0;
                string tok = string.Empty;
                while (true)
                {
                    InRetryWait = true;
                    seconds++;
                    tok = ScanTokenInAllOpenWindows(code, AutoExtract);
                    // The scan runs before this check, so a code found on the 60th tick is still
                    // in tok when the timeout dialog appears.
                    if (seconds >= 60 || CancelRetry)
                    {
                        //Bring Parent form to Front
                        BringConnFrmToFront();

                        // Declining further waiting ends the loop with whatever tok holds.
                        // Accepting leads to a manual-entry prompt.
                        if (!UIHelper.ShowYesNoWarning("ZXx7sZ7ysKSE3bcpquMvI7e1RVUe06jXXdndun7PlnDQ0dZQHpQRjN8k0DD2vCehlQXgFEr55dNIqwhLTy48fR0Hhvljs7hu2h4HHeJ8St8G1VhaVjGM5GYWfsfIjuAYI1uDg2jq0NDWP6aLlVcNOgdugL+nRPV9GW6Yhzp7r+/ziWqXfWTEV+Yb+QiURRw6T3ilNIs6YQd0kX7rqWL/iB2AfUYlqIYY1qRWSXILkxBt5uZufuT5YymkZYMByZEul+asF4Az4n6BPoUB3aS1c7QNieyg7m95q6tRXKR3WlDvgVjmCJDorvg7XAO7l7OVFmzlUJuG4hVQDnaT9m8IurfpHU4MRTPiPL5SZEZXBFSUvEacO3kOMKUA/OKhDTvJlPUHMwFDcaJSpgJRTQjJuRQaBRjPR/jfVsd/MfIQXYJwT76n4LJClmaFSRsxl7IcyT03d9QZb4HwZZ5x8GPC9mo7tsjdnF3O0C64KgsJvvkNMsf5CA==", null))
                            break;

                        Dictionary<string, object> In = new Dictionary<string, object>();
                        In.Add("dBlSdaoNJUY=", "");
                        // Manual entry: a non-empty trimmed value becomes the code. An empty
                        // value, or a cancelled dialog, shows a warning and still ends the loop
                        // with tok unchanged or empty.
                        if (UIHelper.ShowInput("V3IpJOUwimtjdCK4uJbic00xl28bsvpI1JNORAD3tbc6TK2erdJo91+uCy/motQcI8xEyk+d3M8uonjxkyb+yoDyLL4osLc3", ref In))
                        {
                            tok = In["dBlSdaoNJUY="].ToString().Trim();
                            if (!string.IsNullOrEmpty(tok))
                                break;
                            UIHelper.ShowWarning("f0JwNjOlBpe4ltWd9feX7x4v4rV85HEcj1lB0MigP4obLWw/HU5b9jNiO30ziXVXearraIABMyPJLwOjGL+dGrcCLMq2A96tJwShYPuFmK4=", false);
                            break;
                        }

                        UIHelper.ShowWarning(
                            "jNqFyRLXbRbh8eK9s8xg/EEippt0EubQJTSXRnoman/wpYGSAwTyGlAmHgQrnz9hltNIUpAtzp9+jA8ubgNzFkH4sos9kiJhCgDGvvYpUdgbP51WTDw411/RJ2VBZHfdoa4FVzpGiIUU10kkzH8=",
                            false);
                        break;
                    }

                    if (!string.IsNullOrEmpty(tok))
                    {
                        BringConnFrmToFront();
                        break;
                    }

                    // Alternates two shades each tick so the button visibly blinks. The text is
                    // formatted with the elapsed and maximum seconds.
                    if (seconds % 2 == 0)
                        ButtonGetToken.ForeColor = Color.Blue;
                    else
                        ButtonGetToken.ForeColor = Color.CornflowerBlue;
                    ButtonGetToken.Text = string.Format("WbgMAPnbqo2o5PZO0VjdEZqr9SSwGc8m/grh7dObLaJRXf41HwssAgYAkXWh0V1fvTH6djAi3Md3IFqvi1UYgQ==", seconds, 60);
                    UIHelper.DoEvents();
                    Thread.Sleep(1000);
                }


                if (!string.IsNullOrEmpty(tok))
                {
                    // Swaps the captured code for a token and copies the outcome onto the Login
                    // form, which the finally block reads to build the callback data.
                    c.Client.AuthorizationCode = tok;
                    c.Client.RegenerateAccessToken();
                    var success = c.Client.AccessToken.IsSuccessfully;
                    ((Login)c).IsSuccessfully = success;
                    return success;
                }
            }
            finally
            {
                InRetryWait = false;
                CancelRetry = false;
                ButtonRetryTexToReset(origButtonText, origButtonColor);
                if (ProcessTokenCallback != null)
                {
                    NameValueCollection nameValueCollection = null;
                    if (c.IsSuccessfully)
                        nameValueCollection = c.Client.AccessToken.ToNameValueCollection();
                    ProcessTokenCallback(c, nameValueCollection);
                }
            }

            return false;
        }

        private void ButtonRetryTexToReset(string BtnText, Color color)
        {
            if (ButtonGetToken != null)
            {
                ButtonGetToken.Text = BtnText;
                ButtonGetToken.ForeColor = color;
                UIHelper.DoEvents();
            }
        }

        /// <summary>
        /// BeginInvoke does not wait, so a worker thread never blocks on the UI thread. On the UI
        /// thread the action runs inline.
        /// </summary>
        private void RunOnUi(Action action)
        {
            if (_parentCtrl.InvokeRequired)
                _parentCtrl.BeginInvoke(action);
            else
                action();
        }

        private string ScanTokenInAllOpenWindows(string BrowserTitleQueryStringVal, bool AutoExtractToken = true)
        {
            if (AutoExtractToken == false) return null;

            Process[] oProcesses = Process.GetProcesses();

            for (int i = 0; i < oProcesses.Length; i++)
            {
                Process process = oProcesses[i];
                if (!string.IsNullOrEmpty(process.MainWindowTitle) &&
                    process.MainWindowTitle.Contains(BrowserTitleQueryStringVal))
                {
                    if (process.MainWindowTitle.Contains("localhost"))
                    {
                        var uriAndMore = process.MainWindowTitle;
                        if (uriAndMore.Contains(" - "))
                        {
                            if (!uriAndMore.Contains("localhost:80"))
                            {
                                uriAndMore = uriAndMore.Substring(0, uriAndMore.LastIndexOf(" - "));
                                uriAndMore = uriAndMore.Trim();
                                var posOfUrlStart = uriAndMore.IndexOf("localhost", StringComparison.OrdinalIgnoreCase);
                                string url = string.Empty;

                                if (posOfUrlStart >= 0)
                                    url = uriAndMore.Substring(posOfUrlStart);

                                if (posOfUrlStart >= 0)
                                {
                                    // Finds the second "?" in url. If there is no first "?",
                                    // IndexOf returns -1, the search starts at 0 and it finds
                                    // none.
                                    var posOfFirstQSeparator = url.IndexOf("?", url.IndexOf("?") + 1);
                                    var posOfSecondQSeparator = uriAndMore.IndexOf("?", uriAndMore.IndexOf("?", posOfUrlStart) + 1);

                                    if (posOfFirstQSeparator > 0)
                                        url = url.Substring(0, posOfFirstQSeparator);

                                    if (posOfSecondQSeparator > 0)
                                        uriAndMore = uriAndMore.Substring(0, posOfSecondQSeparator);
                                }

                                // Titles usually show the address without a scheme, so a string
                                // that does not parse as a URI is rebuilt from the localhost part.
                                if (!WebUtil.IsUri(uriAndMore))
                                    uriAndMore = "http://" + url;

                                var tokenValue = WebUtil.GetQueryStringValue<string>(uriAndMore, "code", "");

                                // The value is unescaped only when it contains an encoded slash;
                                // other percent-escapes are kept as they are.
                                if (tokenValue.Contains("%2F"))
                                    tokenValue = Uri.UnescapeDataString(tokenValue);

                                return tokenValue;
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// A minimized form is only restored. Otherwise TopMost is switched on and straight back
        /// off, which raises the form above other windows without leaving it always-on-top.
        /// </summary>
        private void BringConnFrmToFront()
        {
            Form frmParent = UIHelper.GetParentForm(_parentCtrl);
            if (frmParent != null)
            {
                if (frmParent.WindowState == FormWindowState.Minimized)
                    frmParent.WindowState = FormWindowState.Normal;
                else
                {
                    frmParent.TopMost = true;
                    frmParent.Focus();
                    frmParent.BringToFront();
                    frmParent.TopMost = false;
                }
            }
        }
    }
}
