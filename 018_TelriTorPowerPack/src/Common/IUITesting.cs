namespace TelriTor.PowerPack.Common
{
    /// <summary>
    /// Written from its callers: marks an editor (task or component UI) that a test harness can
    /// open through its InitializeDebug; the editors declare it, nothing calls a member of it.
    /// </summary>
    public interface IUITesting
    {
    }
}
