/*
 * Maps a document string to JSON text; each implementer decides how.
 */
namespace TelriTor.PowerPack.Adapter
{
    public interface ISupportJsonConvert
    {
        string GetJson(string doc);
    }
}
