/*
 * Declares SweepDataElement as a SweepData subtype that adds no members of its own.
 */
using RalnoVan.WiSpy;
using RalnoVan.WiSpy.Models;
using System.ComponentModel.Composition;

namespace RalnoVan.Tonic.Common.Models
{
	public class SweepDataElement : SweepData
	{
	}
}
