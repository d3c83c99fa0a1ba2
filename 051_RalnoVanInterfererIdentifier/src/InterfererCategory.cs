/*
 * Holds an interferer category's name, user-visible flag and an id fixed at construction.
 */
using RalnoVan.InterfererIdentifier;
using RalnoVan.Resources;

using RalnoVan.InterfererIdentifier.Model;

namespace RalnoVan.InterfererIdentifier
{
  public class InterfererCategory  : IInterfererCategory
  {
    /// <summary>
    /// Nullable, yet the constructor always assigns it.
    /// </summary>
    public int? ItsId { get; private set; }
    public string ItsName { get; set; }
    public bool ItsUserVisibleFlag { get; set; }

    public InterfererCategory(int id) {
      this.ItsId = id;
    }

  }
}
