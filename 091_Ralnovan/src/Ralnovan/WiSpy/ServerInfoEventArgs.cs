using System;
using Ralnovan.WiSpy;

namespace RalnoVan.WiSpy
{
	/// <summary>
	/// Carries the server that registered or unregistered.
	/// </summary>
	public class ServerInfoEventArgs : EventArgs
	{
		private readonly IServerInfo _server;

		public IServerInfo Server
		{
			get { return _server; }
		}

		public ServerInfoEventArgs(IServerInfo server)
		{
			_server = server;
		}
	}
}
