/*
 * Defines an empty EventArgs subclass that adds no data of its own.
 */
using System;

namespace RalnoVan.SweepDeviceBase.Events
{
    public class DeviceManagerEventArgs : EventArgs
    {
    }
}
