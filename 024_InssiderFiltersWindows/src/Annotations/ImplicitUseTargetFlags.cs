/*
 * Combinable bit flags where Default equals Itself and WithMembers is 1|2.
 */
namespace Inssider.Filters.Windows.Annotations
{
    using System;

    [Flags]
    public enum ImplicitUseTargetFlags
    {
        Default = 1,
        Itself = 1,
        Members = 2,
        WithMembers = 3
    }
}
