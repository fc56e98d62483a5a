using System.ComponentModel;

namespace TelriTor.Common.Data
{
    /// <summary>
    /// How empty or NULL input documents are handled.
    /// </summary>
    public enum EmptyInputProcessingMode
    {
        [Description("Skip Empty / NULL documents")] 	IgnoreEmpty ,
        [Description("Process Empty / NULL documents")]   OutputAsNull,
        [Description("Throw Error on Empty / NULL documents")]     ThrowError ,
        [Description("Use custom value for Empty / NULL documents")]    UseCustom ,

        // Other names the parts give the same modes: an empty document parsed as "{}" gives no rows,
        // SetRaw_Text passes the empty text on to the parser.
        Ignore = IgnoreEmpty,
        UseEmptyJsonInfo = IgnoreEmpty,
        SetRaw_Text = OutputAsNull,
        Custom = UseCustom
    }
}
