// Stand-in for AppLimit.NetSparkle (not served by any registry here): a plain updater that checks nothing anywhere.
namespace AppLimit.NetSparkle
{
    /// <summary>
    /// Plain stand-in for the update checker. The project only holds a field of this type and
    /// calls none of its members, so it has none.
    /// </summary>
    public class Sparkle
    {
    }
}
