using System.Drawing;

namespace RalnoVan.View
{
    /// <summary>
    /// The older names the oldest views read a marker's colour and a player command's state by.
    /// </summary>
    public static class OldestViewNames
    {
        extension(Marker marker)
        {
            public Color MyColor => marker.ItsColor;
        }

        extension(CommandChangedEventArgs e)
        {
            public PlayerState MyPlayerState => e.ItsPlayerState;
        }
    }
}
