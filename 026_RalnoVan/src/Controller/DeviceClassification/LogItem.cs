using System;

namespace RalnoVan.Controller.DeviceClassification
{
    /// <summary>
    /// A device the classification engine dropped, with the time it was dropped (the engine holds back a
    /// repeat of it for a minute).
    /// </summary>
    public sealed class LogItem
    {
        public LogItem(ClassifiedDevice classifiedDevice, DateTime logDateTime)
        {
            MyClassifiedDevice = classifiedDevice;
            MyLogDateTime = logDateTime;
        }

        public ClassifiedDevice MyClassifiedDevice { get; private set; }

        public DateTime MyLogDateTime { get; private set; }
    }
}
