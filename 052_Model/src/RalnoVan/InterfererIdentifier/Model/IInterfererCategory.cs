/*
 * Declares a named category with an optional id and a user-visibility flag.
 */
namespace RalnoVan.InterfererIdentifier.Model
{
  public interface IInterfererCategory
  {
    int? ItsId { get; }

    string ItsName { get; set; }

    bool ItsUserVisibleFlag { get; set; }
  }
}
