namespace TelriTor.PowerPack.Task.CompressionTask
{
    /// <summary>
    /// Written from its caller (the compression page): the page's caption and validation messages.
    /// </summary>
    enum CompressionTaskCaption
    {
        General
    }

    enum CompressionTaskMessage
    {
        Validation_SrcPathRequired,
        Validation_TargetPathRequired
    }

    static class CompressionUIHelper
    {
        public static string GetCaption(CompressionTaskCaption caption) => caption.ToString();

        public static string GetMessage(CompressionTaskMessage message)
        {
            return message == CompressionTaskMessage.Validation_SrcPathRequired ? "Please enter the source path." : "Please enter the target path.";
        }
    }
}
