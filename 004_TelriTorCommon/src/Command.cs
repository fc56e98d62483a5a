namespace TelriTor.Common
{
    /// <summary>
    /// Action an example asks for when it is picked (see ExamplesBase); examples compare it by
    /// reference.
    /// </summary>
    public class Command
    {
    }
}
