/*
 * Implements IValidator, keeping the input string and the last invoked key, which callers can read
 * and set.
 */
using System.ComponentModel.Composition;

using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Enums;
using RalnoVan.WiFi.Models;

namespace RalnoVan.WiFi.Services
{
  public partial class MacAddressValidator : IValidator
  {
    private string _input;
    private Key _ItsLastInvokedKey;
    public Key ItsLastInvokedKey { get { return _ItsLastInvokedKey; } set { _ItsLastInvokedKey = value; } }
  }
}
