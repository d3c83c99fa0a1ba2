/*
 * Holds the bytes of one sweep along with the source that produced it, the local time it was
 * created and a dither index. The bytes can be read through an indexer, a count or plain
 * enumeration, so the object also works as a byte sequence.
 */
using RalnoVan.WiSpy.Extensions;
using RalnoVan.WiSpy.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalnoVan.WiSpy.Models
{
    public class SweepData
        : IEnumerable<byte>
    {
        // Public Fields
        public List<byte> ItsPayload { get; set; }

        public ISweepDataSource ItsSweepDataSource { get; private set; }
        public DateTime ItsTimestamp { get; set; }

        // Indexer
        public byte this[int index]
        {
            get { return ItsPayload[index]; }
        }

        public int ItsPayloadCount
        {
            get { return ItsPayload.Count; }
        }

        public int ItsDitherIndex { get; set; }

        public SweepData(IEnumerable<byte> rawSweepData, ISweepDataSource sweepDataSource)
        {
            // If we got null raw sweep data, throw an exception.
            rawSweepData.ThrowIfNull(nameof(rawSweepData));

            ItsTimestamp = DateTime.Now;
            // The list constructor copies the input, so later changes to the caller's buffer do
            // not alter this sweep.
            ItsPayload = new List<byte>(rawSweepData);

            // If we got a null sweep data source, throw an exception.
            sweepDataSource.ThrowIfNull(nameof(sweepDataSource));
            ItsSweepDataSource = sweepDataSource;
        }

        /// <summary>
        /// The two-argument constructor leaves the dither index at 0. This constructor runs that
        /// one first and then sets the index.
        /// </summary>
        public SweepData(IEnumerable<byte> rawSweepData, ISweepDataSource sweepDataSource, int ditherIndex)
            : this(rawSweepData, sweepDataSource)
        {
            ItsDitherIndex = ditherIndex;
        }

        public IEnumerator<byte> GetEnumerator()
        {
            return ItsPayload.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override string ToString()
        {
            var builder = new System.Text.StringBuilder();
            // Each byte is appended as its decimal text, followed by the string returned by
            // du.hy(57).
            foreach (var b in ItsPayload)
            {
                builder.Append(b);

                builder.Append(du.hy(57));
            }

            return string.Format(hv.my(57), ItsSweepDataSource, builder, ItsPayload.Count);
        }
    }
}
