/*
 * Rewrites shell-style MongoDB literals in a document string into plain JSON values, using three
 * regular expressions applied in sequence. NumberInt, NumberLong and single-argument Timestamp
 * wrappers become bare numbers, and ISODate wrappers become quoted date strings.
 */
using System;
using System.Text.RegularExpressions;

namespace TelriTor.MongoDB
{
    public class MongoDocToJsonConverter
    {
        /// <summary>
        /// Accepts ISO timestamps with fractional seconds, whole seconds or minutes only, each
        /// ending in Z or a signed hh:mm offset; group 1 holds the date text.
        /// </summary>
        private const string IsoDateTimePattern = @"ISODate\(\""((\d{4}-[01]\d-[0-3]\dT[0-2]\d:[0-5]\d:[0-5]\d\.\d+([+-][0-2]\d:[0-5]\d|Z))|(\d{4}-[01]\d-[0-3]\dT[0-2]\d:[0-5]\d:[0-5]\d([+-][0-2]\d:[0-5]\d|Z))|(\d{4}-[01]\d-[0-3]\dT[0-2]\d:[0-5]\d([+-][0-2]\d:[0-5]\d|Z)))\""\)";
        private const string ObjectIdPattern = @"ObjectId\(\""(\w+)\""\)";
        private const string NumberIntLongTypePattern = @"(NumberInt|NumberLong|Timestamp)\((\d+)\)";
        private readonly Regex _isoDateRegex;
        private readonly Regex _objectIdRegex;
        private readonly Regex _numberIntLongRegex;

        public MongoDocToJsonConverter()
        {
            _isoDateRegex = new Regex(IsoDateTimePattern, RegexOptions.Compiled | RegexOptions.CultureInvariant);
            _numberIntLongRegex = new Regex(NumberIntLongTypePattern, RegexOptions.Compiled | RegexOptions.CultureInvariant);
            _objectIdRegex = new Regex(ObjectIdPattern, RegexOptions.Compiled | RegexOptions.CultureInvariant);
        }

        public string Clean(string doc)
        {
            // For example, NumberLong(42) becomes 42; only unsigned digit arguments match.
            doc = _numberIntLongRegex.Replace(doc, "$2");
            doc = _isoDateRegex.Replace(doc, "\"$1\"");
            doc = _objectIdRegex.Replace(doc, "ObjectId(\"$1\")");
            return doc;
        }

    }
}
