/*
 * Lets an implementer hand out its inner document as an untyped object.
 */
namespace TelriTor.Common.NoSql
{
    public interface INativeDocumentSupport
    {
        object GetInnerDocument();
    }
}
