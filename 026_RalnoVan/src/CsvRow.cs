using System;
using System.Collections.Generic;

namespace RalnoVan
{
    /// <summary>
    /// One line of a CSV file as its fields (CsvFileReader fills it, CsvFileWriter writes it).
    /// </summary>
    public class CsvRow : List<String>
    {
    }
}
