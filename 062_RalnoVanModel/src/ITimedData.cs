/*
 * Lets items carry the timestamp that TimeCappedList trims by.
 */
using System;

namespace RalnoVan.Model
{
    public interface ITimedData
    {
        DateTime MyTimestamp { get; set; }
    }
}
