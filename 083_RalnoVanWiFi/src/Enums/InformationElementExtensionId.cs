/*
 * Numeric extension IDs for the HE and EHT capability and operation elements.
 */
namespace RalnoVan.WiFi.Enums;

public enum InformationElementExtensionId
{
    HeCapabilities = 35,
    HeOperation = 36,
    EhtCapabilities = 108,
    EhtOperation = 106
}
