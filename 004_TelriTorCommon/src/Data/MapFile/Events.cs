/*
 * Two event argument classes, each carrying a CsvGenArgs instance in a public field.
 */
using System;

namespace TelriTor.Common.Data.MapFile
{
    public class FileValidationEventArgs : EventArgs
    {
        public CsvGenArgs GenArgs;
    }

    public class FilePreviewEventArgs : EventArgs
    {
        public CsvGenArgs GenArgs;
    }
}
