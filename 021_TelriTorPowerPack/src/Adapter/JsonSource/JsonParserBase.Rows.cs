namespace TelriTor.PowerPack.Adapter.JsonSource
{
    partial class JsonParserBase
    {
        /// <summary>
        /// Written from its caller (the parser asks for each row before it sets the row's values):
        /// adds the next output row with the upstream columns passed on and the file name and path
        /// of the document read; false, which stops reading, once maxRows rows are out.
        /// </summary>
        private bool AddRow(long maxRows)
        {
            if (maxRows > 0 && _rowIdx >= maxRows)
                return false;

            Buffer.AddRow();
            CopyDataFromUpstreamCols();

            var fileNameCol = getFileNameOutColInfo();
            if (fileNameCol != null)
                Buffer.SetString(fileNameCol.BufferColumnIndex, _archiveFile);

            var filePathCol = getFilePathOutColInfo();
            if (filePathCol != null)
                Buffer.SetString(filePathCol.BufferColumnIndex, _archiveFiles);

            _rowIdx++;
            return true;
        }
    }
}
