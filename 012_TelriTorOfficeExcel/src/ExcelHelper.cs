/*
 * Opens a workbook with FlexCel, sets an open password and a modify password where each is
 * non-empty, and saves back over the same file; blank values leave that protection as loaded.
 */
using FlexCel.XlsAdapter;

namespace TelriTor.Office.Excel
{
    public static class ExcelHelper
    {
        public static void SetPassword(string file, string openPassword,string editPassword=null)
        {
            XlsFile xls = new XlsFile(file, true);

            if (!string.IsNullOrEmpty(openPassword))
                xls.Protection.OpenPassword = openPassword;

            if (!string.IsNullOrEmpty(editPassword))
                xls.Protection.SetModifyPassword(editPassword, true, "");

            xls.Save(file);
        }
    }
}
