using System;
using System.Drawing;
using RalnoVan.Infrastructure.Drawing;

namespace RalnoVan.Model
{
    /// <summary>
    /// A note the user pins to a moment of a session: its colour on the waterfall, the time it marks,
    /// an optional picture, a name and the text.
    /// </summary>
    public class Note
    {
        public RalnoVan.Infrastructure.Drawing.Color ItsColor { get; set; }

        public DateTime ItsTimeStamp { get; set; }

        public Image ItsImage { get; set; }

        public string ItsName { get; set; }

        public string ItsNote { get; set; }
    }
}
