/*
 * Declares a sample recorded for an interferer identifier. It holds the device, the owning
 * identifier, sample and sweep frequency bounds in MHz, and a frequency resolution. Its read-only
 * list of IDataElement sweeps is filled through AddSweep or AddSweeps, and it redeclares Equals
 * and provides Clone.
 */
using RalnoVan.Model.Interface;
using System.Collections.Generic;

namespace RalnoVan.InterfererIdentifier.Model
{
  public interface IInterfererIdentifierSample
  {
    IDevice ItsDevice { get; set; }

    float ItsFrequencyResolutionMhz { get; set; }

    long? ItsId { get; }

    IInterfererIdentifier ItsInterfererIdentifier { get; set; }

    float ItsSampleStartMhz { get; set; }

    float ItsSampleStopMhz { get; set; }

    IList<IDataElement> ItsSweeps { get; }

    float ItsSweepStartMhz { get; set; }

    float ItsSweepStopMhz { get; set; }

    void AddSweep(IDataElement sweep);

    void AddSweeps(IEnumerable<IDataElement> sweeps);

    IInterfererIdentifierSample Clone();

    bool Equals(object obj);
  }
}
