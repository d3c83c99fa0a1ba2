using System;

namespace Ralnovan.WiSpy
{
	/// <summary>
	/// Carries the client whose shutdown an event reports.
	/// </summary>
	public class NetworkClientShutdownEventArgs : EventArgs
	{
		private Client _client;
		#region Properties
		public Client Client
		{
			get { return _client; }
		}
		#endregion

		#region Constructor/Destructor
		public NetworkClientShutdownEventArgs(Client client) : base()
		{
			_client = client;
		}
		#endregion
	}
}
