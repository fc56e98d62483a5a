namespace Parsing.Gold
{
    /// <summary>
    /// Receives the scanner's events.
    /// </summary>
    internal interface ParseListener
    {
    }
}
