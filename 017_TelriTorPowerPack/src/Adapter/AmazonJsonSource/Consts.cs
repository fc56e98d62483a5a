/*
 * Holds static constants for the S3 JSON source: pipeline attribute metadata, names, icon and UI
 * type strings, plus support flags. Its shape matches the S3 CSV source's Consts, so components
 * built on it can read the same member names.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using System;
using System.IO;

namespace TelriTor.PowerPack.Adapter.AmazonJsonSource
{
	public static class Consts
	{
		/// <summary>
		/// CUR_VERSION is a const so that it can be used as an attribute argument.
		/// </summary>
		public const int CUR_VERSION = 1;

		public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;


        /// <summary>
        /// The help link and class name follow the same per-component pattern as the other
        /// adapters.
        /// </summary>
        public const string HELP_URL = "https://vendor.example/links/?id=ssis_powerpack_help&src=AmazonJsonSource";
        public const string CLASSNAME = "AmazonJsonSource";
		public const string DISPLAY_NAME_BASE = "Amazon S3 JSON File Source";
		public const string DESCRIPTION = "The JSON source for Amazon Storage can be used to Parse/read JSON files stored on Amazon S3 Service (AWS Simple Storage Service) without downloading on local disk.";
		public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon S3 JSON File Source";
		public const string CONTACT_INFO = "Amazon S3 JSON File Source; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";

		public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AmazonJsonSource.ico";
        /// <summary>
        /// The assembly-qualified UI type name must match the UI class and its assembly identity
        /// exactly, because it is resolved from this string.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonJsonSource.AmazonJsonSourceUI,TelriTor.PowerPack130.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

		/// <summary>
		/// The flags are static readonly values, so they are read at run time rather than compiled
		/// into callers.
		/// </summary>
		public static readonly bool SupportConnection = true;
		public static readonly bool SupportErrorOut = true;
		public static readonly bool SupportExternalMetadata = true;
		public static readonly bool IsAsyncTransform = false;
	}
}
