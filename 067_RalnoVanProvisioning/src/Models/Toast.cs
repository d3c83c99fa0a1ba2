namespace RalnoVan.Provisioning.Models
{
    /// <summary>
    /// One notice the web service sends the program, shown at the bottom of its window: a "toast"
    /// type asks for a restart; any other type is a message with an optional [text](link).
    /// </summary>
    public class Toast
    {
        public string Type { get; set; }

        public string Message { get; set; }
    }
}
