using RalnoVan.Diagnostics;

namespace RalnoVan.Cloud
{
    /// <summary>
    /// The log of the cloud session: notes and errors go to the application log.
    /// </summary>
    public class SensorLogging
    {
        public static SensorLogging ItsLogger { get; } = new SensorLogging();

        public void AppendSensorLog(string format, params object[] args)
        {
            Log.I(format, args);
        }

        public void AppendSensorError(string format, params object[] args)
        {
            Log.Error(string.Format(format, args), null);
        }
    }
}
