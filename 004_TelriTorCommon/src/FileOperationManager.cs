/*
 * Exposes file and folder operations as instance methods that pass their FileSpecs arguments and
 * mode flags on to the static FileHelper methods. Only CopyOrMove and GetFolderProperty add logic
 * of their own. CopyOrMove widens a bare folder source to that folder's contents and then picks
 * move or copy. GetFolderProperty picks the pattern or non-pattern overload and the safe or plain
 * variant. The Logger property holds a logger that defaults to a console logger.
 */
using System;
using System.Data;

namespace TelriTor.Common
{
    public class FileOperationManager
    {
        /// <summary>
        /// Backing field for the Logger property.
        /// </summary>
        private ILogger cfw;
        public FilePermission DefaultPermission;

        public FileOperationManager()
        {
            // Installs a console logger so that Logger is non-null until a caller assigns another
            // one.
            Logger = new ConsoleLogger();
        }

        public ILogger Logger { get { return cfw; } set { cfw = value; } }
        public void CreateNewFile(FileSpecs specs, String content, Boolean safe)
        {
            FileHelper.WriteToFile(specs, content, false);
        }
        public void RenameFile(FileSpecs srcFileSpecs, FileSpecs tgtFileSpecs, Boolean safeRename)
        {
            bool success = FileHelper.RenameFiles(srcFileSpecs, tgtFileSpecs, safeRename);
        }
        /// <summary>
        /// The deleteSrcAfterCopy flag selects FileHelper.MoveFiles over CopyFiles, and safeOp is
        /// passed through unchanged to whichever helper runs.
        /// </summary>
        public void CopyOrMove(FileSpecs srcFileSpecs, FileSpecs tgtFileSpecs, Boolean deleteSrcAfterCopy, Boolean safeOp)
        {
            // This runs only when the source has no pattern and its OriginalPath is an existing
            // directory. IfFolderSetWildcard(true) changes the caller's FileSpecs object itself,
            // so the caller sees the wildcard after the call returns.
            if (!srcFileSpecs.HasPattern)
            {
                if (System.IO.Directory.Exists(srcFileSpecs.OriginalPath))
                {
                    //If user specified source folder only then lets assuem source all files and subfolders excluding folder itself!
                    srcFileSpecs.IfFolderSetWildcard(true);
                }
            }

            if (deleteSrcAfterCopy)
            {
                FileHelper.MoveFiles(srcFileSpecs, tgtFileSpecs, safeOp);
            }
            else
            {
                bool success = FileHelper.CopyFiles(srcFileSpecs, tgtFileSpecs, safeOp);                
            }
        }
        public void DeleteFolder(FileSpecs srcFileSpecs, Boolean safeDelete)
        {
            FileHelper.DeleteFolder(srcFileSpecs, safeDelete);
        }
        public void DeleteFiles(FileSpecs srcFileSpecs, Boolean safeDelete)
        {
            bool success = FileHelper.DeleteFiles(srcFileSpecs, safeDelete);
        }
        public void CreateFolder(FileSpecs srcFileSpecs, Boolean safeCreate)
        {
            FileHelper.CreateFolder(srcFileSpecs, safeCreate);
        }
        public object GetFileProperty(FileSpecs srcFileSpecs, FileProperty prop, bool safe)
        {
            return FileHelper.GetFileProperty(srcFileSpecs, prop, safe);
        }
        public DataTable GetFileInfoDataTable(FileSpecs srcSpecs)
        {
            return FileHelper.GetFileInfoDataTable(srcSpecs);
        }
        /// <summary>
        /// Folder rows come from FileHelper.GetDirectoryInfoDataTable, which differs from the file
        /// table's helper in name as well as in target.
        /// </summary>
        public DataTable GetFolderInfoDataTable(FileSpecs srcSpecs)
        {
            return FileHelper.GetDirectoryInfoDataTable(srcSpecs);
        }
        /// <summary>
        /// With a pattern, PatternText goes to both the safe and the plain variant. Without one,
        /// the safe variant uses its pattern-less overload and the plain variant receives an empty
        /// string as the pattern.
        /// </summary>
        public object GetFolderProperty(FileSpecs srcFileSpecs, FolderProperty prop, bool safe)
        {
            if (srcFileSpecs.HasPattern)
            {
                return safe ? FileHelper.GetDirectoryPropertySafe(srcFileSpecs.FolderPath, prop, srcFileSpecs.PatternText) : FileHelper.GetDirectoryProperty(srcFileSpecs.FolderPath, prop, srcFileSpecs.PatternText, false);
            }
            else
            {
                return safe ? FileHelper.GetDirectoryPropertySafe(srcFileSpecs.FolderPath, prop) : FileHelper.GetDirectoryProperty(srcFileSpecs.FolderPath, prop, "", false);
            }
        }
        public void SearchReplace(FileSpecs srcFileSpecs, SearchReplaceSpecs searchReplaceSpecs, bool safe)
        {
            FileHelper.SearchReplace(srcFileSpecs, searchReplaceSpecs, safe);
        }
        public void ChangeEncoding(FileSpecs srcFileSpecs, bool safe)
        {
            FileHelper.ChangeEncoding(srcFileSpecs, safe);
        }

    }
}
