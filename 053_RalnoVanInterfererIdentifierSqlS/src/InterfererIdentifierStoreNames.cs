#region Imports

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using RalnoVan.InterfererIdentifier.Model;
using RalnoVan.Model.Interface;

#endregion

namespace RalnoVan.InterfererIdentifier.SqlStore
{
	/// <summary>
	/// The names the data store reads and writes, on the built interferer model (051/052). A name
	/// the model holds under another spelling is that member; a figure the model can work out is
	/// worked out from it; a column the model has no member for is kept beside the object it was
	/// read for or set on, so that what the store reads it writes back unchanged.
	/// </summary>
	public static class InterfererIdentifierStoreNames
	{
		private static readonly ConditionalWeakTable<object, Dictionary<String, Object>> itsKeptValues = new ConditionalWeakTable<object, Dictionary<String, Object>>();

		private static T Kept<T>(object owner, String name, T otherwise)
		{
			Dictionary<String, Object> values = itsKeptValues.GetOrCreateValue(owner);
			lock (values)
				return values.TryGetValue(name, out Object value) ? (T)value : otherwise;
		}

		private static void Keep(object owner, String name, Object value)
		{
			Dictionary<String, Object> values = itsKeptValues.GetOrCreateValue(owner);
			lock (values)
				values[name] = value;
		}

		extension(IInterfererIdentifier identifier)
		{
			public int? Id => identifier.ItsId;
			public String Name { get => identifier.ItsName; set => identifier.ItsName = value; }
			public IInterfererCategory Category { get => identifier.ItsCategory; set => identifier.ItsCategory = value; }
			public IList<IInterfererIdentifierSample> Samples => identifier.ItsSamples;

			/// <summary>The identifier's outline (its line of bytes).</summary>
			public byte[] Description { get => identifier.ItsLine; set => identifier.ItsLine = value; }

			/// <summary>As read from the store; otherwise the sweeps its samples hold.</summary>
			public float SweepsSeen
			{
				get => Kept(identifier, "SweepsSeen", (float)identifier.ItsSamples.Sum(sample => sample.ItsSweeps.Count));
				set => Keep(identifier, "SweepsSeen", value);
			}

			public float InterfererConfidenceScore { get => Kept(identifier, "InterfererConfidenceScore", 0f); set => Keep(identifier, "InterfererConfidenceScore", value); }
			public float SampleCountMin { get => Kept(identifier, "SampleCountMin", 0f); set => Keep(identifier, "SampleCountMin", value); }
			public float SampleCountMax { get => Kept(identifier, "SampleCountMax", 0f); set => Keep(identifier, "SampleCountMax", value); }
			public float DetectionThreshold { get => Kept(identifier, "DetectionThreshold", 0f); set => Keep(identifier, "DetectionThreshold", value); }
			public IList<float> Widths => Kept<IList<float>>(identifier, "Widths", null);

			public void AddWidth(float width)
			{
				IList<float> widths = identifier.Widths ?? new List<float>();
				widths.Add(width);
				Keep(identifier, "Widths", widths);
			}
		}

		extension(IInterfererIdentifierSample sample)
		{
			public long? Id => sample.ItsId;
			public IInterfererIdentifier InterfererIdentifier => sample.ItsInterfererIdentifier;
			public IDevice Device { get => sample.ItsDevice; set => sample.ItsDevice = value; }

			/// <summary>The sample's sweeps; setting replaces them.</summary>
			public IEnumerable<IDataElement> Data
			{
				get => sample.ItsSweeps;
				set { sample.ItsSweeps.Clear(); sample.AddSweeps(value); }
			}

			/// <summary>As read from the store; otherwise the sample's span in MHz.</summary>
			public float ChannelWidth
			{
				get => Kept(sample, "ChannelWidth", sample.ItsSampleStopMhz - sample.ItsSampleStartMhz);
				set => Keep(sample, "ChannelWidth", value);
			}

			public float AveragePower { get => Kept(sample, "AveragePower", 0f); set => Keep(sample, "AveragePower", value); }
			public float PeakPower { get => Kept(sample, "PeakPower", 0f); set => Keep(sample, "PeakPower", value); }
			public float MinimumY { get => Kept(sample, "MinimumY", 0f); set => Keep(sample, "MinimumY", value); }
			public float MaximumY { get => Kept(sample, "MaximumY", 0f); set => Keep(sample, "MaximumY", value); }
		}

		extension(IDevice device)
		{
			public long? Id => device.ItsId;

			/// <summary>The device's name.</summary>
			public String RadioType { get => device.ItsName; set => device.ItsName = value; }

			public float ChannelWidth { get => Kept(device, "ChannelWidth", 0f); set => Keep(device, "ChannelWidth", value); }
			public float DutyCycle { get => Kept(device, "DutyCycle", 0f); set => Keep(device, "DutyCycle", value); }
		}

		extension(IInterfererCategory category)
		{
			public int? Id => category.ItsId;
			public String Name { get => category.ItsName; set => category.ItsName = value; }
			public uint Color { get => Kept(category, "Color", 0u); set => Keep(category, "Color", value); }
		}

		extension(InterfererCategory)
		{
			/// <summary>
			/// The categories a new store starts with: those the program knows now, or none.
			/// </summary>
			public static IList<IInterfererCategory> DefaultCategories
			{
				get
				{
					List<IInterfererCategory> known = InterfererCategories.ItsCategories.ToList();
					return known.Count == 0 ? null : known;
				}
			}
		}
	}
}
