using System;
using RalnoVan.WiSpy;

namespace Ralnovan.WiSpy
{
	/// <summary>
	/// Carries the server an event refers to.
	/// </summary>
	public class ServerEventArgs : EventArgs 
	{
		private IServerInfo _server;
		public IServerInfo Server
		{
			get { return _server; }
		}

		public ServerEventArgs(IServerInfo server)
		{
			_server = server;
		}
	}
}
