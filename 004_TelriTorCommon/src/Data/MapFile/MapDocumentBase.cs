/*
 * Declares empty MapNode and MapDocumentBase classes, and a JsonMapDocument that holds only a
 * Style.
 */
namespace TelriTor.Common.Data.MapFile
{
    public class MapNode
    {
    }

    public class MapDocumentBase
    {
    }

    public class JsonMapDocument : MapDocumentBase, IMapDocument
    {
        public JsonDocumentStyle Style;
    }
}
