using System;
using System.Collections.Generic;
using RalnoVan.WiSpy;

namespace Ralnovan.WiSpy
{
    /// <summary>
    /// Implements <see cref="EventArgs"/> for network commands.
    /// </summary>
    public class NetworkCommandEventArgs : EventArgs
    {
        /// <summary>
        /// Replaced in every constructor; each constructor sets its own list.
        /// </summary>
        private List<NetworkBlock.CommandType> _commands = new List<NetworkBlock.CommandType>(2);
        /// <summary>
        /// The first available command in the list.
        /// </summary>
        public NetworkBlock.CommandType Command
        {
            get { return _commands[0]; }
        }
        /// <summary>
        /// All the commands that are available.
        /// </summary>
        public List<NetworkBlock.CommandType> Commands
        {
            get { return _commands; }
        }

        /// <summary>
        /// Initialize the <see cref="NetworkCommandEventArgs"/> object.
        /// </summary>
        /// <param name="command">A <see cref="NetworkBlock.CommandType"/>.</param>
        public NetworkCommandEventArgs(NetworkBlock.CommandType command)
        {
            _commands = new List<NetworkBlock.CommandType>(1);
            _commands.Add(command);
        }

        /// <summary>
        /// Initialize the <see cref="NetworkCommandEventArgs"/> object.
        /// </summary>
        /// <param name="command1">A <see cref="NetworkBlock.CommandType"/>.</param>
        /// <param name="command2">A <see cref="NetworkBlock.CommandType"/>.</param>
        public NetworkCommandEventArgs(NetworkBlock.CommandType command1, NetworkBlock.CommandType command2)
        {
            _commands = new List<NetworkBlock.CommandType>(2);
            _commands.Add(command1);
            _commands.Add(command2);
        }

        /// <summary>
        /// Initialize the <see cref="NetworkCommandEventArgs"/> object.
        /// </summary>
        /// <param name="commands">A list of <see cref="NetworkBlock.CommandType"/> values.</param>
        public NetworkCommandEventArgs(List<NetworkBlock.CommandType> commands)
        {
            _commands = commands;
        }
    }
}
