using System;

namespace Ralnovan.WiSpy
{
	class CapabilitiesV1 : IDeviceCapabilities
	{
	    #region IDeviceCapabilities Members

	    public HardwareVersion Version
	    {
	        get { return HardwareVersion.WiSpyV1; }
	    }

	    public string Name
	    {
	        get { return "Wi-Spy V1"; }
	    }

	    public bool IsConfigurable
	    {
	        get
	        {
	            return false;
	        }
	        set
	        {
	        }
	    }

	    public float AmplitudeOffset
	    {
	        get { return -97; }
	    }

	    public float AmplitudeResolution
	    {
	        get { return 1.5f; }
	    }

	    public int MinTypicalRssi
	    {
	        get
	        {
	            return 0;
	        }
	    }

	    public int MaxRssi
	    {
	        get
	        {
	            return 31;
	        }
	    }

	    public float FrequencyMin
	    {
	        get
	        {
	            return 2.400E9F;
	        }
	    }

	    public float FrequencyMax
	    {
	        get
	        {
	            return 2.483E9F;
	        }
	    }

	    public float ReferenceFrequency
	    {
	        get
	        {
	            return 13.00E6F;
	        }
	    }

	    private float[] _filterBandwidths = new float[] { 500f };
	    public float[] FilterBandwidths
	    {
	        get { return _filterBandwidths; }
	    }

	    public int NumBands
	    {
	        get { return 1; }
	    }

	    public int BandIndex
	    {
	        get { return 0; }
	        set { }
	    }

	    public int MaxPoints
	    {
	        get { return 84; }
	    }

	    public float DefaultStartFrequency
	    {
	        get { return FrequencyMin; }
	    }

	    public float DefaultFreqResolution
	    {
	        get { return 1e06f; }
	    }

	    public float DefaultStopFrequency
	    {
	        get { return FrequencyMax; }
	    }

	    public uint DefaultFilterBandwidthIndex
	    {
	        get { return 0; }
	    }

	    public byte DefaultNumberOfReads
	    {
	        get { return 1; }
	    }

	    #endregion
	}
}
