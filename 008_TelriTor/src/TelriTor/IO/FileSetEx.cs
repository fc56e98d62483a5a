using System;
using TelriTor.Common;
using Rebex.IO;

namespace TelriTor.IO
{
	/// <summary>
	/// Custom file-set class to apply exclude/include rules
	/// </summary>
	public class FileSetEx : FileSet
    {
		/// <summary>
		/// Apply Include files to all folders
		/// </summary>
		bool m_Recursive;
		FileSpecs m_fs;

		/// <summary>
		/// Regular Expression to filter file/folder name
		/// </summary>
        public string RegexIncludePattern;

        /// <summary>
        /// Regular Expression to filter file/folder name
        /// </summary>
        public string RegexExcludePattern;


        /// <summary>
        /// Initializes a new instance of the <see cref="FileSetEx"/> class.
        /// </summary>
        /// <param name="source">The source.</param>
        public FileSetEx(FileSpecs source)
        {
			m_fs = source;
			m_Recursive = source.Recursive;
			TraversalMode mode = source.Recursive ? TraversalMode.Recursive : TraversalMode.NonRecursive;
            if (source.HasPattern)
            {
                BasePath = DataHelper.GetSafeString(source.FolderPath);
                Include(source.PatternText, mode);
            }
            else
            {
                BasePath = DataHelper.GetSafeString(source.FolderPath);
                if (!string.IsNullOrEmpty(source.FileName)) Include(source.FileName, mode);
            }
        }
		/// <summary>
		/// Exclude is tested before include, so a name matching both is rejected.
		/// </summary>
		public override bool IsMatch(string relativePath, FileSetMatchMode mode)
		{
			string fileName = relativePath;

			// A path containing a FileSpecs.Parts separator is reduced to its last part, and only
			// that part is matched.
			if (relativePath.IndexOfAny(FileSpecs.Parts) >= 0)
			{
				fileName = FileSpecs.GetLastPart(relativePath);
				base.IsMatch(fileName, mode);
			}

			switch (mode) 
			{
				case FileSetMatchMode.FoundInDirectory:
					// Recursive sets accept every directory so traversal reaches nested files; the
					// filters apply to files only.
					if (m_Recursive) return true;
					break;
				case FileSetMatchMode.File:
					if (m_fs.HasExcludeFilter()) 
					{
						string matchStr=fileName;
						// With TreatRegXForFullPath the rules see the whole path, e.g. BasePath
						// "in" and "a/b.txt" give "in/a/b.txt".
						if (m_fs.TreatRegXForFullPath) matchStr = BasePath + "/" + relativePath;

						if (m_fs.ExcludeFlagsMatchForName(matchStr)) 
						{
							return false;
						}
					}
					if (m_fs.HasIncludeFilter()) 
					{
						string matchStr = fileName;
						if (m_fs.TreatRegXForFullPath) matchStr = BasePath + "/" + relativePath;

						if ( !m_fs.IncludeFlagsMatchForName(matchStr)) 
						{
							return false;
						}
					}
					break;
			}

			// The base match runs only after the file has passed the exclude and include filters.
			return base.IsMatch(fileName, mode);
		}
    }
}
