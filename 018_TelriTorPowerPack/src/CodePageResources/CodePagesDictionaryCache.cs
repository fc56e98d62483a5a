/*
 * Holds a single code pages dictionary in a static field and creates it on the first read of the
 * private property; it also declares a delegate type for exception callbacks.
 */
using System;

namespace CodePageResources
{
	/// <summary>
	/// Lazily creates and holds a shared code pages dictionary.
	/// </summary>
	internal static class CodePagesDictionaryCache
	{
		private static Microsoft.DataTransformationServices.Controls.CodePagesDictionary codePages;
		private static Microsoft.DataTransformationServices.Controls.CodePagesDictionary CodePages
		{
			get
			{
				// Later reads return the same instance.
				if (codePages == null)
				{
					codePages = new Microsoft.DataTransformationServices.Controls.CodePagesDictionary();
				}
				return codePages;
			}
		}

		public delegate void ExceptionCallback(Exception e);
	}
}
