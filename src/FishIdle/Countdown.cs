namespace FishIdle
{
    /// <summary>
    /// A timed bonus's countdown. MgrBuff declares one per bonus; no caller reads it yet.
    /// </summary>
    public class Countdown
    {
    }
}
