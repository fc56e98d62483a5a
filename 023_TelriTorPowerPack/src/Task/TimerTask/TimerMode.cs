/*
 * The two timer modes; without explicit numbers, Absolute is 0 and Relative is 1.
 */
namespace TelriTor.PowerPack.Task.TimerTask
{
    public enum TimerMode
    {
        Absolute,
        Relative
    }
}
