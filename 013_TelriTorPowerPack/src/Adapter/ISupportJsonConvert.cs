/*
 * Contract that turns a document string into a JSON string.
 */
namespace TelriTor.PowerPack.Adapter
{
    public interface ISupportJsonConvert
    {
        string GetJson(string doc);
    }
}
