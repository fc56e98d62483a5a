/*
 * Eleven shared text values for the Gold parsing code. Each is resolved from StringLookup once,
 * when the class is first used, and all of them are public and writable.
 */
namespace Parsing.Gold
{
	internal static class ResourceStrings
	{
		public static string ResourceText01 = StringLookup.aew(355174);

		public static string ResourceText02 = StringLookup.aew(355223);

		public static string ResourceText03 = StringLookup.aew(355248);

		public static string ResourceText04 = StringLookup.aew(355287);

		public static string ResourceText05 = StringLookup.aew(355336);

		public static string ResourceText06 = StringLookup.aew(355363);

		public static string ResourceText07 = StringLookup.aew(355402);

		public static string ResourceText08 = StringLookup.aew(355431);

		public static string ResourceText09 = StringLookup.aew(355484);

		public static string ResourceText10 = StringLookup.aew(355529);

		public static string ResourceText11 = StringLookup.aew(355566);
	}
}
