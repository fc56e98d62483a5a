using System;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.Common.Data.MapFile;
using TelriTor.Common.Web;
using Xunit;

namespace TelriTor.Tests.Common
{
    public class UtilTests
    {
        /// <summary>
        /// Derived class so the test can call GetSignature on HttpConnection. The URL, method,
        /// empty third argument and content type stay fixed, so only the signed text and the hex
        /// flag vary between rows.
        /// </summary>
        class SigningConnection : HttpConnection
        {
            public string Sign(string input, bool hex) => GetSignature("http://h/x", "POST", "", "text/plain", hex, input);
        }

        /// <summary>
        /// Only User::Id and System::StartTime resolve. Any other name returns null, and the third
        /// row shows such a placeholder is left in the body unchanged.
        /// </summary>
        static object ReadVar(string name) => name == "User::Id" ? (object)42 : name == "System::StartTime" ? (object)new DateTime(2024, 3, 5, 14, 7, 9) : null;

        /// <summary>
        /// Both the {{name}} and &lt;name&gt; forms are filled, and a ",format" suffix formats
        /// dates. GET and a null method leave the body exactly as given.
        /// </summary>
        [Theory]
        [InlineData("POST", "id={{User::Id}}&n=<User::Id>", "id=42&n=42")]
        [InlineData("POST", "d={{System::StartTime,yyyyMMdd}}", "d=20240305")]
        [InlineData("POST", "x={{User::Missing}}&<root><a>1</a></root>", "x={{User::Missing}}&<root><a>1</a></root>")]
        [InlineData("POST", "auth=<<{{User::Id}}:pw,FUN_BASE64ENC>>", "auth=NDI6cHc=")]
        [InlineData("GET", "id={{User::Id}}", "id={{User::Id}}")]
        [InlineData(null, "id={{User::Id}}", "id={{User::Id}}")]
        public void RequestBody_VariablePlaceholdersFilledExceptForGet(string method, string body, string expected)
        {
            var info = new HttpRequestInfo { RequestMethod = method, RequestData = body };
            Assert.Equal(expected, info.GetRequestDataWithoutPlaceholders(ReadVar));
        }

        [Theory]
        [InlineData("<<{$value$},FUN_BASE64ENC>>", "a:b", "YTpi")]
        [InlineData("<<{$value$},FUN_URLENC>>", "a b&c", "a%20b%26c")]
        [InlineData("x-<<{$value$}>>", "v", "x-v")]
        public void ColumnFunction_AppliesDirectPlaceholder(string function, string value, string expected)
        {
            var col = new ColumnMapInfo(null, null) { Function = function };
            Assert.Equal(expected, col.GetFunctionValue(value));
        }

        [Theory]
        [InlineData("{epoch}", "1709647629")]
        [InlineData("{epochms}", "1709647629000")]
        [InlineData("YYYY", "2024")]
        [InlineData("MON", "Mar")]
        [InlineData("MI", "07")]
        [InlineData("yyyy-MM-dd", "2024-03-05")]
        public void DateFormat_EpochAndShortFormats(string format, string expected)
        {
            // The fixed value is 14:07:09 UTC on 2024-03-05. {epoch} gives its seconds,
            // 1709647629, and {epochms} gives the same number times 1000.
            Assert.Equal(expected, new DateTime(2024, 3, 5, 14, 7, 9, DateTimeKind.Utc).ToStringInvariant(format));
        }

        [Fact]
        public void DateFormat_EpochOfOffsetValueIsUtc()
        {
            // 15:07:09 at +01:00 is the same instant as 14:07:09 UTC, so the offset must be
            // removed before the epoch is taken.
            Assert.Equal("1709647629", new DateTimeOffset(2024, 3, 5, 15, 7, 9, TimeSpan.FromHours(1)).ToStringInvariant("{epoch}"));
        }

        /// <summary>
        /// The body is "abc". ~hex gives lower-case hex, and without it the hash comes out as
        /// base64. For GET only the leading "a" is expected back.
        /// </summary>
        [Theory]
        [InlineData("POST", "{_BodyHash_sha256~hex}", "ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad")]
        [InlineData("POST", "{_BodyHash_md5}", "kAFQmDzST7DWlj99KOF/cg==")]
        [InlineData("GET", "a{_NewLine}{_BodyHash_sha256}", "a")]
        public void BodyHashPlaceholder_HashesBodyExceptForGet(string method, string format, string expected)
        {
            Assert.Equal(expected, new HttpConnection().ReplaceNonSignatureExtraHeaders("http://h/x", method, format, "abc", "text/plain"));
        }

        /// <summary>
        /// The URL's query is used as sent, in its original order, unless sort is asked for.
        /// </summary>
        [Theory]
        [InlineData("{_QueryString}", "z=123&a=true")]
        [InlineData("{_QueryString}~urlenc", "z%3D123%26a%3Dtrue")]
        [InlineData("{_Param(*)sort}", "a=true&z=123")]
        public void QueryPlaceholders_GiveQueryForms(string format, string expected)
        {
            Assert.Equal(expected, new HttpConnection().ReplaceNonSignatureExtraHeaders("http://a.com/api/v1/customers?z=123&a=true", "GET", format, null, null));
        }

        [Fact]
        public void CanonicalQuery_LowerCasesKeysAndEncodesBoth()
        {
            // The documented example: keys sorted, lower case, key and value encoded.
            Assert.Equal("apple%20cake=Yummy&zebra=Good", new HttpConnection().ReplaceNonSignatureExtraHeaders("http://a.com/api?Zebra=Good&Apple%20Cake=Yummy", "GET", "{_Param(*)sort}", null, null));
        }

        /// <summary>
        /// The first three rows must give the same hex HMAC. One uses the raw key, one the base64
        /// text read as base64, and one a secret whose --non-base64 suffix marks it raw. The last
        /// row gives the same digest as base64.
        /// </summary>
        [Theory]
        [InlineData("key", true, true, "f7bc83f430538424b13298e6aa6fb143ef4d59a14946175997479dbc2d1a3cd8")]
        [InlineData("a2V5", false, true, "f7bc83f430538424b13298e6aa6fb143ef4d59a14946175997479dbc2d1a3cd8")]
        [InlineData("key--non-base64", false, true, "f7bc83f430538424b13298e6aa6fb143ef4d59a14946175997479dbc2d1a3cd8")]
        [InlineData("key", true, false, "97yD9DBThCSxMpjmqm+xQ+9NWaFJRhdZl0edvC0aPNg=")]
        public void Signature_IsHmacOfFormatWithSecret(string secret, bool nonBase64, bool hex, string expected)
        {
            var c = new SigningConnection { Password = secret, HashAlgorithm = "HMACSHA256", HashTreatSecretAsNonBase64 = nonBase64 };
            Assert.Equal(expected, c.Sign("The quick brown fox jumps over the lazy dog", hex));
        }
    }
}
