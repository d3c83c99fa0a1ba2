using RalnoVan.WiSpy;
namespace Ralnovan.WiSpy
{
	/// <summary>
	/// This interface defines the methods needed for a client to send network messages.
	/// </summary>
	public interface INetworkBlock
	{
        /// <summary>
        /// Kind of message this block carries, chosen from NetworkBlock.BlockType.
        /// </summary>
        NetworkBlock.BlockType Type { get; set; }

		/// <summary>
		/// Length of data buffer
		/// </summary>
		int Length { get; }

		/// <summary>
		/// Reference to the data byte array
		/// </summary>
		byte[] Data { get; }
	}
}
