using System;

namespace TelriTor.Common.UI
{
    /// <summary>
    /// Error boxes of the editor pages (in no part; written from its caller, the Execute SQL
    /// editor page): the error shown over its owner, as UIHelper shows it.
    /// </summary>
    public static class MessageDialog
    {
        public static void ShowException(object owner, Exception ex)
        {
            UIHelper.ShowException(ex, owner);
        }
    }
}
