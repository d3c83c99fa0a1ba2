/*
 * Lets a caller show or hide an object through one Visible flag.
 */
namespace RalnoVan.Interface
{
  public interface IHideable
  {
    bool Visible { get; set; }
  }
}
