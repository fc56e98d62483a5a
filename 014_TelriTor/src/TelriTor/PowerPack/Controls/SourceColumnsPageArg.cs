/*
 * Holds the argument type passed to SourceColumnsPage; it has no members.
 */
namespace TelriTor.PowerPack.Controls
{
    public class SourceColumnsPageArg
    {

    }
}
