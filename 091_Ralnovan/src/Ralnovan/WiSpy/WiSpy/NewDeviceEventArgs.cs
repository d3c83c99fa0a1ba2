/*
 * Immutable event payload for a newly found device: name, id, capabilities, sweep settings and
 * amplitude calibration, all fixed at construction and read through getters.
 */
using System;
using Ralnovan.WiSpy;

namespace RalnoVan.WiSpy.WiSpy
{
	public sealed class NewDeviceEventArgs : EventArgs
	{
		private float _ampOffset;
		private float _ampRes;
		private IDeviceCapabilities _capabilities;
		private uint _id;
		private string _name;
		private ISweepSettings _settings;

		/// <summary>
		/// Values are stored exactly as passed, with no null or range checks.
		/// </summary>
		public NewDeviceEventArgs(string name, uint id, IDeviceCapabilities capabilities, ISweepSettings settings, float ampOffset, float ampRes)
		{
			_name = name;
			_settings = settings;
			_id = id;
			_capabilities = capabilities;
			_ampOffset = ampOffset;
			_ampRes = ampRes;
		}

		public float AmpOffset
		{
			get { return _ampOffset; }
		}

		public float AmpRes
		{
			get { return _ampRes; }
		}

		public IDeviceCapabilities Capabilities
		{
			get { return _capabilities; }
		}

		public uint Id
		{
			get { return _id; }
		}

		public string Name
		{
			get { return _name; }
		}

		public ISweepSettings Settings
		{
			get { return _settings; }
		}
	}

}
