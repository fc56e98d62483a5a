using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using TelriTor.Common;
using TelriTor.Common.Util;
using TelriTor.Common.Web;
using Xunit;

namespace TelriTor.Tests.Common
{
    public class CoreTests
    {
        [Theory]
        [InlineData(LicenseType.Unknown)]
        [InlineData(LicenseType.SSIS_PP_ENT)]
        public void LicenceCheck_RefusesWithoutLicence(LicenseType type)
        {
            // Settings found through the environment variable point the licence folder at a temp
            // folder, so the check reads no machine-wide data.
            string dir = Path.Combine(Path.GetTempPath(), "lc-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, LcMgr.COMPANY));
            using (var w = File.CreateText(Path.Combine(dir, LcMgr.COMPANY, LcMgr.CONST_SETTING_FILE_NAME)))
                new XmlSerializer(typeof(LcSettings)).Serialize(w, new LcSettings { LicenseFolder = Path.Combine(dir, "lic") });
            Environment.SetEnvironmentVariable(LcMgr.CONST_SETTING_DIR, dir);
            try
            {
                var mgr = new LcMgr(ProductCode.SSISPowerPack, LicenseType.Unknown, null);
                List<LcInfo> found = null;

                Assert.Throws<LicenseException>(() => mgr.Check(ref found, licTypeToCheck: type));
                Assert.False(mgr.Check(ref found, true, false, type, false));
            }
            finally
            {
                Environment.SetEnvironmentVariable(LcMgr.CONST_SETTING_DIR, null);
                Directory.Delete(dir, true);
            }
        }

        [Theory]
        [InlineData("SSIS_PP_ENT_RENT", LicenseType.SSIS_PP_ENT)]
        [InlineData("ssis-pp-pro-wks", LicenseType.SSIS_PP_PRO)]
        [InlineData("Trial_Pro_X", LicenseType.Trial_Pro)]
        [InlineData("NOPE", LicenseType.Unknown)]
        public void ParseLicenseType_TakesLongestMatchingName(string sku, LicenseType expected)
        {
            Assert.Equal(expected, LcHelper.ParseLicenseType(sku, false));
        }

        [Theory]
        [InlineData("1..5", 3, true)]
        [InlineData("1...5", 5, true)]
        [InlineData("1..5", 6, false)]
        [InlineData("2020-01-01..2020-12-31", "2020-06-01", true)]
        [InlineData("a,b", "b", true)]
        public void AssertValue_BetweenAndIn(string expected, object actual, bool result)
        {
            var op = expected.Contains(",") ? MatchOperator.In : MatchOperator.Between;
            string err;
            Assert.Equal(result, CommonUtil.AssertValue("v", op, expected, actual, out err));
        }

        [Fact]
        public void ConnectionString_EscapesSeparatorAndTrimsValues()
        {
            string cs = "";
            CommonUtil.AddPair(ref cs, "Password", "a;b");
            CommonUtil.AddPair(ref cs, "User", " ann ");

            Assert.Equal("a;b", CommonUtil.GetConnParameter(cs, "PASSWORD", ""));
            Assert.Equal("ann", CommonUtil.GetConnParameter(cs, "user", ""));
            Assert.Equal("x", CommonUtil.GetConnParameter(cs, "Missing", "x"));
        }

        [Theory]
        [InlineData("a<b>x</b>c<b>y</b>", "<b>", "</b>", true, "a<b>Z</b>c<b>Z</b>")]
        [InlineData("a[x]b[y]c", "[", "]", false, "aZbZc")]
        public void ReplaceBetweenAll_ReplacesEachPair(string input, string start, string end, bool keep, string expected)
        {
            Assert.Equal(expected, input.ReplaceBetweenAll(start, end, "Z", keep));
        }

        [Fact]
        public void ReplaceBetween_EndMarkerBeforeStart_ReplacesOnlyTheSpanAfterStart()
        {
            Assert.Equal("a</b>c<b>Z</b>", "a</b>c<b>x</b>".ReplaceBetween("<b>", "</b>", "Z"));
        }

        [Fact]
        public void FormatJson_KeepsJson()
        {
            string pretty = JsonUtil.FormatJson("{\"a\":{\"b\":[1,2]},\"c\":\"x:y\"}");

            var back = JsonUtil.DeserializeFromString<Dictionary<string, object>>(pretty);
            Assert.Equal("x:y", back["c"]);
        }

        [Theory]
        [InlineData("a\"b\n", "a\\\"b\\n")]
        [InlineData("it's", "it\\u0027s")]
        [InlineData("plain", "plain")]
        public void JsonEncode_EscapesSpecialChars(string input, string expected)
        {
            Assert.Equal(expected, JsonUtil.JsonEncode(input));
        }

        [Fact]
        public void ValidationFailure_SavesStatusThenThrows()
        {
            var saved = new Dictionary<string, object>();
            var v = new ValidateRegularExpressionAction("abc", "^x", true)
            {
                EnableSaveStatus = true,
                StatusVariable = "User::Ok",
                WriteVariable = (n, val) => saved[n] = val,
                ThrowExceptionOnFailure = true
            };

            Assert.Throws<Exception>(() => v.Validate());
            Assert.Equal(false, saved["User::Ok"]);
        }

        [Theory]
        [InlineData("5s", 5000)]
        [InlineData("2m", 120000)]
        [InlineData("1h", 3600000)]
        [InlineData("1d", 86400000)]
        public void ParsePeriod_ReturnsMilliseconds(string period, long ms)
        {
            Assert.Equal(ms, CommonUtil.ParsePeriod(period));
        }

        [Fact]
        public void ParsePeriod_DateYearsAgoGivesTheWholeSpan()
        {
            var before = (long)(DateTime.Now - new DateTime(2000, 1, 1)).TotalMilliseconds;
            var ms = CommonUtil.ParsePeriod("2000-01-01");
            Assert.InRange(ms, before, (long)(DateTime.Now - new DateTime(2000, 1, 1)).TotalMilliseconds);
        }

        [Fact]
        public void FileLogger_OverWriteLogReplacesTheOldFileAndKeepsEachMessage()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "old" + Environment.NewLine);
            using (var logger = new FileLogger { LogFile = path })
            {
                logger.FireInfo("first");
                logger.FireError("second");
            }
            string[] lines = File.ReadAllLines(path);
            File.Delete(path);
            Assert.Equal(2, lines.Length);
            Assert.DoesNotContain("old", lines);
        }

        [Fact]
        public void DateRange_LastMonthEndsBeforeThisMonth()
        {
            DateTime start, end;
            CommonUtil.GetDateRange(DateRangeType.LastMonth, out start, out end);

            var first = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            Assert.Equal(first.AddMonths(-1), start);
            Assert.Equal(first.AddSeconds(-1), end);
        }

        [Fact]
        public void DateRange_YesterdayEndsBeforeToday()
        {
            DateTime start, end;
            CommonUtil.GetDateRange(DateRangeType.Yesterday, out start, out end);

            Assert.Equal(DateTime.Today.AddDays(-1), start);
            Assert.Equal(DateTime.Today.AddSeconds(-1), end);
        }
    }
}
