/*
 * Serializes a dictionary of report data to a JSON string with Json.NET's default settings.
 */
using RalnoVan.Technician.Interfaces;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace RalnoVan.Technician.Formatters
{
  public class TechDataJsonFormatter : ITechDataFormatter<string>
  {
    public string Format(IDictionary<string, object> data)
    {
      return JsonConvert.SerializeObject(data);
    }
  }
}
