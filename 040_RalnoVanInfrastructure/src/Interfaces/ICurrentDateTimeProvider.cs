/*
 * Abstracts reading the current date and time behind one method.
 */
using System;

namespace RalnoVan.Infrastructure.Interfaces
{
    public interface ICurrentDateTimeProvider
    {
        DateTime GetCurrentDateTime();
    }
}
