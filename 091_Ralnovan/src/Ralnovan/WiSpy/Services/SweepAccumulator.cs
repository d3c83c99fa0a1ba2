using System;
using RalnoVan.WiSpy.Interfaces;

namespace RalnoVan.WiSpy.Services
{
    /// <summary>
    /// Tracks how much of one sweep the packets received so far have filled. Each packet carries
    /// the points that follow the ones already held, up to one sweep buffer of the device
    /// (IDeviceConfig.ItsSweepBufferSize); a packet whose first point is not the next one breaks
    /// the sweep, and the next packet at point 0 starts a new one.
    /// </summary>
    public class SweepAccumulator
    {
        private readonly int _pointsPerSweep;
        private readonly int _windowLength;

        private int _filledPoints;
        private int _pendingPoints;

        public SweepAccumulator(IDeviceConfig deviceConfig)
        {
            _pointsPerSweep = deviceConfig.ItsPointsPerSweep;
            _windowLength = (int)deviceConfig.ItsSweepBufferSize;
        }

        /// <summary>
        /// True when a packet starting at this point continues the sweep held so far, or begins a
        /// new sweep (point 0), in which case any part sweep held is dropped.
        /// </summary>
        public bool IsNext(int point)
        {
            if (point == 0)
            {
                Restart();
            }

            return point == _filledPoints;
        }

        /// <summary>Number of points the current packet adds to the sweep.</summary>
        public int CurrentWindowLength()
        {
            return Math.Min(_windowLength, _pointsPerSweep - _filledPoints);
        }

        /// <summary>Offset in the sweep at which the current packet's points are placed.</summary>
        public int NextWindow()
        {
            _pendingPoints = CurrentWindowLength();
            return _filledPoints;
        }

        /// <summary>True when the points held, with the current packet, make a whole sweep.</summary>
        public bool IsFull()
        {
            return _filledPoints + _pendingPoints >= _pointsPerSweep;
        }

        /// <summary>Keeps the current packet's points and expects the packet after it.</summary>
        public void WaitForNext()
        {
            _filledPoints += _pendingPoints;
            _pendingPoints = 0;
        }

        /// <summary>Drops what is held; the next sweep starts at point 0.</summary>
        public void Restart()
        {
            _filledPoints = 0;
            _pendingPoints = 0;
        }
    }
}
