/*
 * Byte-sized states for starting, running and stopping a data stream.
 */
namespace RalnoVan.WiPry.Enums
{
    public enum DataStreamState : byte
    {
        SendRequest = 0,
        WaitingForStartAck,
        ReceivedStartAck,
        Active,
        SendStop,
        WaitingForStopAck,
        ReceivedStopAck,
        Idle,
        /// <summary>
        /// Restart has value 8.
        /// </summary>
        Restart
    }
}
