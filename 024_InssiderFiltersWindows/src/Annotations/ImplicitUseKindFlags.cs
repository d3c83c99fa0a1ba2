/*
 * Bit flags combinable with OR; Default, 7, is 1|2|4 and leaves out 8.
 */
namespace Inssider.Filters.Windows.Annotations
{
    using System;

    [Flags]
    public enum ImplicitUseKindFlags
    {
        Default = 7,
        Access = 1,
        Assign = 2,
        InstantiatedWithFixedConstructorSignature = 4,
        InstantiatedNoFixedConstructorSignature = 8
    }
}
