/*
 * One information element: its id, its length and its raw data bytes.
 */
using RalnoVan.WiFi.Enums;

namespace RalnoVan.WiFi.Models
{
  public class InformationElement
  {
    public byte[] ItsData { get; set; }
    public ushort ItsLength { get; set; }
    public InformationElementId ItsNumber { get; set; }
  }
}
