/*
 * Defines a WiSpyDevice subclass that callers can release through IDisposable.
 */
using RalnoVan.WiSpy.Models;
using System;
using System.Runtime.CompilerServices;
using System.Timers;

namespace RalnoVan.WiSpy.HidApi.Models
{
    public class HidApiWiSpyDevice : WiSpyDevice, IDisposable
    {
    }
}
