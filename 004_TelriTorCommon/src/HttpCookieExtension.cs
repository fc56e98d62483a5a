/*
 * Turns raw Set-Cookie header text into HttpCookie or System.Net.Cookie objects. GetHttpCookies
 * turns the commas between cookies into newlines through cookiesMatcher and MessageEvaluator, then
 * splits the header and passes each piece to ToHttpCookie. Both converters use cookieMatcher to
 * find name=value pairs. The first pair becomes the cookie's name and value, and later pairs set
 * domain, expires, path, secure or httponly. Bare flags such as "Secure" contain no "=", so
 * cookieMatcher never sees them and HasFlag picks them up instead.
 */
namespace TelriTor.Common
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Net;
    using System.Text.RegularExpressions;
    using System.Web;

    public static class HttpCookieExtension
    {
        /// <summary>
        /// Finds name=value pairs in which the value runs up to the next semicolon; a flag written
        /// without "=" never matches.
        /// </summary>
        static Regex cookieMatcher = new Regex(@"([\w\d-_.]+)=([^;]+)", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);
        /// <summary>
        /// Matches commas that do not follow "=" plus three capital letters or a day name such as
        /// "Fri" and are not followed by " GMT", so commas inside dates are skipped and only the
        /// commas between cookies match.
        /// </summary>
        static Regex cookiesMatcher = new Regex(@"(?<!(=[A-Z]{3}|Mon|Tue|Wed|Thu|Fri|Sat|Sun)),(?! GMT)", RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);

        /// <summary>
        /// Returns false when the key at index is not "set-cookie" (compared case-insensitively) or
        /// when any piece fails to parse; after a parse failure the list still holds the cookies
        /// converted before it. For example, "a=1; path=/, b=2" becomes "a=1; path=/\n b=2" and
        /// yields two cookies; the leading space of the second piece is skipped because the name
        /// pattern cannot match it.
        /// </summary>
        public static bool GetHttpCookies(this NameValueCollection collection, int index, out List<HttpCookie> cookies)
        {
            cookies = new List<HttpCookie>();
            // This lookup sits outside the try block, so an index outside the collection throws
            // instead of returning false.
            if (collection.AllKeys[index].ToLowerInvariant() != "set-cookie")
            {
                return false;
            }

            try
            {
                var rawCookies = collection[index];
                //Replace commas which are not part of date format so that we split only at them
                rawCookies = cookiesMatcher.Replace(rawCookies, MessageEvaluator);
                //Split multiple cookies 
                string[] rawCookieCollection = rawCookies.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);


                foreach (var rc in rawCookieCollection)
                {
                    cookies.Add(ToHttpCookie(rc));
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// If name starts with token (ignoring case) and contains a semicolon after its first
        /// character, the text up to that semicolon is dropped, surrounding semicolons are trimmed
        /// and parsed is set. For example, "httpOnly;session" gives "session" with parsed true. Any
        /// other input comes back unchanged with parsed false.
        /// </summary>
        private static string haveParseToken(string name, string token, out bool parsed)
        {
            parsed = false;
            var pi = name.IndexOf(token, StringComparison.OrdinalIgnoreCase);
            var ssi = name.IndexOf(";", StringComparison.Ordinal);
            if (pi == 0 && ssi > 0)
            {
                parsed = true;
                name = name.Substring(ssi).Trim(";".ToCharArray());
            }

            return name;
        }

        /// <summary>
        /// Works like ToHttpCookie but builds a System.Net.Cookie, trims the name and value, and
        /// first appends a trailing semicolon so that the last pair is still matched. If no pair
        /// matches, mc[0] throws.
        /// </summary>
        public static Cookie ToCookie(this string rawCookie)
        {
            if (!rawCookie.EndsWith(";"))
            {
                rawCookie += ';';
            }

            MatchCollection mc = cookieMatcher.Matches(rawCookie);

            bool httpOnly = false;
            bool ssl = false;


            string name = haveParseToken(mc[0].Groups[1].Value.Trim(), "httpOnly", out httpOnly);
            string val = mc[0].Groups[2].Value.Trim();

            name = haveParseToken(name, "secure", out ssl);

            Cookie cookie = new Cookie(name, val);

            if (httpOnly)
            {
                cookie.HttpOnly = true;
            }

            if (ssl)
            {
                cookie.Secure = true;
            }

            for (int i = 1; i < mc.Count; i++)
            {
                DateTime expirationDate;
                switch (mc[i].Groups[1].Value.ToLowerInvariant().Trim())
                {
                    case "domain":
                        cookie.Domain = mc[i].Groups[2].Value;
                        break;
                    // A value DateTime cannot parse makes the cookie expire two days after the
                    // current local time instead of being left unset.
                    case "expires":
                        if (DateTime.TryParse(mc[i].Groups[2].Value, out expirationDate))
                            cookie.Expires = expirationDate;
                        else
                            cookie.Expires = DateTime.Now.AddDays(2);
                        break;
                    case "path":
                        cookie.Path = mc[i].Groups[2].Value;
                        break;
                    case "secure":
                        cookie.Secure = true;
                        break;
                    case "httponly":
                        cookie.HttpOnly = true;
                        break;
                }
            }

            // Catches bare flags that the name=value loop above cannot see.
            if (HasFlag(rawCookie, "secure"))
            {
                cookie.Secure = true;
            }

            if (HasFlag(rawCookie, "httponly"))
            {
                cookie.HttpOnly = true;
            }

            return cookie;
        }

        /// <summary>
        /// The first match gives the name and value without trimming. Input with no name=value pair
        /// makes mc[0] throw, which GetHttpCookies catches.
        /// </summary>
        public static HttpCookie ToHttpCookie(this string rawCookie)
        {
            MatchCollection mc = cookieMatcher.Matches(rawCookie);
            HttpCookie cookie = new HttpCookie(mc[0].Groups[1].Value, mc[0].Groups[2].Value);

            for (int i = 1; i < mc.Count; i++)
            {
                DateTime expirationDate;
                switch (mc[i].Groups[1].Value.ToLowerInvariant().Trim())
                {
                    case "domain":
                        cookie.Domain = mc[i].Groups[2].Value;
                        break;
                    case "expires":
                        if (DateTime.TryParse(mc[i].Groups[2].Value, out expirationDate))
                            cookie.Expires = expirationDate;
                        else
                            cookie.Expires = DateTime.Now.AddDays(2);
                        break;
                    case "path":
                        cookie.Path = mc[i].Groups[2].Value;
                        break;
                    case "secure":
                        cookie.Secure = true;
                        break;
                    case "httponly":
                        cookie.HttpOnly = true;
                        break;
                }
            }

            if (HasFlag(rawCookie, "secure"))
            {
                cookie.Secure = true;
            }

            if (HasFlag(rawCookie, "httponly"))
            {
                cookie.HttpOnly = true;
            }

            return cookie;
        }

        /// <summary>
        /// A segment must equal the flag exactly once trimmed, ignoring case: "a=1; Secure" matches
        /// "secure", but "secure=1" does not.
        /// </summary>
        private static bool HasFlag(string rawCookie, string flag)
        {
            foreach (var part in rawCookie.Split(';'))
            {
                if (string.Equals(part.Trim(), flag, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        private static KeyValuePair<string, string> ToKVP(this string input)
        {
            // Empty pieces are discarded and only the first two are used, so "a=b=c" gives key "a"
            // and value "b".
            string[] split = input.Split(new[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
            return new KeyValuePair<string, string>(split[0], split[1]);
        }
        /// <summary>
        /// Used by cookiesMatcher; replaces the matched comma with a newline.
        /// </summary>
        static string MessageEvaluator(Match m)
        {
            // The lookarounds consume nothing, so the match is the comma alone and each separator
            // becomes exactly one newline.
            return m.Value.Replace(',', '\n');
        }
    }
}
