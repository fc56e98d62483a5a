/*
 * Serves as the base class for map items. Each item is tied to its owning MapInfo at construction
 * and carries a simple error state. The owner and the error fields have private setters, so they
 * change only through the constructor, SetError and ResetError.
 */
using System.Windows.Forms;
using TelriTor.Common.Data;
using TelriTor.Common.IO;

namespace TelriTor.Common.Data.MapFile
{
    public class MapItemBase
    {
        private MapInfo _parentMap;
        public MapItemBase(MapInfo info)
        {
            ParentMap = info;
        }

        public MapInfo ParentMap
        {
            get { return _parentMap; }
            private set { _parentMap = value; }
        }

        private bool _hasError;
        public bool HasError
        {
            get { return _hasError; }
            private set { _hasError = value; }
        }

        private string _errMsg;
        public string ErrorMessage
        {
            get { return _errMsg; }
            private set { _errMsg = value; }
        }

        /// <summary>
        /// Marks the item as failed. A later call overwrites the earlier message.
        /// </summary>
        public void SetError(string msg)
        {
            HasError = true;
            ErrorMessage = msg;
        }
        /// <summary>
        /// Clears the flag and leaves an empty message, whereas an item that never failed has a
        /// null message.
        /// </summary>
        public void ResetError()
        {
            HasError = false;
            ErrorMessage = string.Empty;
        }
    }
}
