using System;

namespace Inssider.Filters.Windows.Annotations
{
    public sealed partial class BaseTypeRequiredAttribute
    {
        public BaseTypeRequiredAttribute([NotNull] Type baseType)
        {
            BaseType = baseType;
        }
    }
}
