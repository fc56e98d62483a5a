using System;

namespace TelriTor.PowerPack.Common
{
    /// <summary>
    /// The rest of EventCapturer, as ExpressionEvaluator calls it: empties the buffer, and gives
    /// the captured messages as one text.
    /// </summary>
    internal sealed partial class EventCapturer
    {
        public void Clear()
        {
            events.Clear();
        }

        public string GetMessage()
        {
            return string.Join(Environment.NewLine, events);
        }
    }
}
