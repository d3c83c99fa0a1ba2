namespace RalnoVan.Wifi.Resource
{
    /// <summary>
    /// Resource-string lookup whose texts are not in this code base; each lookup hands back its
    /// own key as an opaque key, so that nothing is guessed.
    /// </summary>
    public static class RM
    {
        public static string GetString(string name)
        {
            return name;
        }
    }
}
