/*
 * Three email option enums. Description attributes attach display text that can be read by
 * reflection without changing any value. Values follow declaration order, so EmailPriority is
 * Normal 0, Low 1, High 2.
 */
using System.ComponentModel;

namespace TelriTor.PowerPack.Task.HtmlEmailTask
{
    public enum EmailMessageSource
    {
        [Description("Direct value")]
        Direct,
        [Description("Read from SSIS variable")]
        Variable,
        [Description("Read from file")]
        File
    }

    public enum EmailFormatType
    {
        [Description("Plain text")]
        Text,
        [Description("Html")]
        Html
    }

    public enum EmailPriority
    {
        Normal, Low, High
    }

}
