using System.ComponentModel.Composition;

namespace RalnoVan.Monolith.Windows.Services
{
    /// <summary>
    /// The user-action reporter the Monolith's composer imports (InssiderPro's is its own program's); the composer
    /// holds it and calls no member.
    /// </summary>
    [Export]
    public class UserActionReporter
    {
    }
}
