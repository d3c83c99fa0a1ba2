/*
 * Declares an NUnit test fixture for interferer identifiers; it contains no test methods.
 */
using NUnit.Framework;
using RalnoVan.Model;
using RalnoVan.Resources;
using RalnoVan.Diagnostics;
using RalnoVan.InterfererIdentifier.Model;

namespace RalnoVan.InterfererIdentifier
{
  [TestFixture]
  public class InterfererIdentifierTests
  {
  }
}
