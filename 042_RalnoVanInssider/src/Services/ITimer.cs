namespace RalnoVan.Inssider.Services
{
    using System.Timers;

    /// <summary>
    /// The minimum required functionality needed for a timer
    /// </summary>
    public interface ITimer
    {
        /// <summary>
        /// Interval in milliseconds
        /// </summary>
        double Interval { get; set; }

        /// <summary>
        /// Called when the timer interval has elapsed
        /// </summary>
        event ElapsedEventHandler Elapsed;

        /// <summary>
        /// Dispose and free resources
        /// </summary>
        void Close();

        /// <summary>
        /// Start the timer
        /// </summary>
        void Start();

        /// <summary>
        /// Stop the timer
        /// </summary>
        void Stop();
    }
}
