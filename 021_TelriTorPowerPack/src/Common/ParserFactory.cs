/*
 * Turns a ParserMode into the matching JSON, XML or RegX parser objects: CreateParserSetting gives
 * the settings object and CreateParserMapping the mapping object for the same mode. Both switch
 * over the same three modes and return a new instance on each call.
 */
using TelriTor.Common;
using TelriTor.Common.Parser;
using TelriTor.Json.Parser;
using TelriTor.Common.Web;
using TelriTor.Common.Xml.Parser;

namespace TelriTor.PowerPack.Common
{
    public static class ParserFactory
    {
        public static IParserSetting CreateParserSetting(ParserMode mode)
        {
            switch (mode)
            {
                case ParserMode.Json:
                    return new JsonParserSetting();
                case ParserMode.Xml:
                    return new XmlParserSetting();
                case ParserMode.RegX:
                    return new RegXParserSetting();
                default:
                    // Any other mode value, including an integer cast to ParserMode, throws
                    // ArgumentOutOfRangeException naming the mode parameter.
                    throw new System.ArgumentOutOfRangeException("mode");
            }
        }

        public static IParserMapping CreateParserMapping(ParserMode mode)
        {
            switch (mode)
            {
                case ParserMode.Json:
                    return new JsonParserMapping();
                case ParserMode.Xml:
                    return new XmlParserMapping();
                case ParserMode.RegX:
                    return new RegXParserMapping();
                default:
                    throw new System.ArgumentOutOfRangeException("mode");
            }
        }
    }
}
