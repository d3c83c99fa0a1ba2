namespace RalnoVan.Interface
{
  /// <summary>
  /// Any app that implements this interface is required to provide 
  /// ApplicationName. If new property comes in the future this 
  /// interface will be a goto for App Name and other Properties.
  /// </summary>
  public interface IApplicationProperties
  {
    /// <summary>
    /// The App Name will be used by licensing to associate
    /// RalnoVan Application with it.
    /// </summary>
    string ItsApplicationName { get; }
  }
}
