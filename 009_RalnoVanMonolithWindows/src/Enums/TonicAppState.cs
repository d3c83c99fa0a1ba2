/*
 * Names the app's scanner start-up and scanning states; value zero, and so every default, is
 * InitializingScanners.
 */
namespace RalnoVan.Monolith.Windows.Enums
{
   public enum TonicAppState
   {
      InitializingScanners,
      NoAdapters,
      StartingScanning,
      HasData,

      // The state a capture restart resets to (LiveCaptureMenuItemService): the scanners start again.
      None = InitializingScanners
   }
}
