using System;

namespace TelriTor.Common.Cloud
{
    /// <summary>
    /// A message raised by a storage helper or logger, with its type.
    /// </summary>
    public class ActionEventArg : EventArgs
    {
        public ActionEventArg(string message, MessageType messageType)
        {
            Message = message;
            MessageType = messageType;
        }

        public string Message { get; private set; }
        public MessageType MessageType { get; private set; }
    }

    public delegate void CloudStorageActionHandler(object sender, ActionEventArg e);

    public delegate void ActionEventHandler(object sender, ActionEventArg e);
}
