/*
 * Defines attribute classes that tooling reads to learn about code: format methods,
 * property-change invokers, contracts, localization, implicit use, path references, ASP.NET MVC
 * names and HTML attributes. Most carry their data in properties with private setters, so the data
 * is fixed once the attribute is built. Where an AttributeUsage is given, it sets the allowed
 * targets, whether the attribute may repeat, and whether it passes to overriding members.
 */
using System;

namespace Inssider.Filters.Windows.Annotations
{
    /// <summary>
    /// With AllowMultiple false, a constructor or method carries at most one of these. With
    /// Inherited true, a reflection lookup that asks for inherited attributes also finds it on
    /// overrides.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public sealed class StringFormatMethodAttribute : Attribute
    {
        private readonly string _formatParameterName;

        public string FormatParameterName { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
    {
        private readonly string _parameterName;

        public string ParameterName { get; private set; }
    }

    /// <summary>
    /// AllowMultiple is true here, so one method can stack several contract strings, each with its
    /// own ForceFullStates flag.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = true)]
    public sealed class ContractAnnotationAttribute : Attribute
    {
        private readonly string _contract;
        private readonly bool _forceFullStates;

        public string Contract { get; private set; }

        public bool ForceFullStates { get; private set; }
    }

    /// <summary>
    /// AttributeTargets.All lets this mark any code element, but only once per element.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public sealed class LocalizationRequiredAttribute : Attribute
    {
        private readonly bool _required;

        public bool Required { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    [BaseTypeRequired(typeof(Attribute))]
    public sealed partial class BaseTypeRequiredAttribute : Attribute
    {
        private readonly global::System.Type _baseType;

        [NotNull]
        public Type BaseType { get; private set; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public sealed class UsedImplicitlyAttribute : Attribute
    {
        private readonly ImplicitUseKindFlags _useKindFlags;
        private readonly ImplicitUseTargetFlags _targetFlags;

        public ImplicitUseKindFlags UseKindFlags { get; private set; }
        public ImplicitUseTargetFlags TargetFlags { get; private set; }
    }

    /// <summary>
    /// Allowed only on classes, and once each. PublicAPIAttribute below is one class that carries
    /// it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class MeansImplicitUseAttribute : Attribute
    {
        private readonly ImplicitUseKindFlags _useKindFlags;
        private readonly ImplicitUseTargetFlags _targetFlags;

        [UsedImplicitly]
        public ImplicitUseKindFlags UseKindFlags { get; private set; }
        [UsedImplicitly]
        public ImplicitUseTargetFlags TargetFlags { get; private set; }
    }

    /// <summary>
    /// No AttributeUsage is given, so the framework defaults apply: any target, at most once,
    /// inherited.
    /// </summary>
    [MeansImplicitUse]
    public sealed class PublicAPIAttribute : Attribute
    {
        private readonly string _comment;
        [NotNull]
        public string Comment { get; private set; }
    }

    /// <summary>
    /// Left unsealed because AspMvcAreaAttribute derives from it. A parameter marked with that
    /// subclass therefore also carries a BasePath.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public class PathReferenceAttribute : Attribute
    {
        private readonly string _basePath;

        [NotNull]
        public string BasePath { get; private set; }
    }

    /// <summary>
    /// Valid only at assembly level, and repeatable there. It holds no data beyond its own
    /// presence.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly,
                    AllowMultiple = true)]
    public sealed class AspMvcAreaMasterLocationFormatAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
    public sealed class AspMvcActionAttribute : Attribute
    {
        private readonly string _anonymousProperty;

        [NotNull]
        public string AnonymousProperty { get; private set; }
    }

    /// <summary>
    /// Deriving from PathReferenceAttribute gives this both the inherited BasePath and its own
    /// AnonymousProperty.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AspMvcAreaAttribute : PathReferenceAttribute
    {
        private readonly string _anonymousProperty;

        [NotNull]
        public string AnonymousProperty { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
    public sealed class AspMvcControllerAttribute : Attribute
    {
        private readonly string _anonymousProperty;

        [NotNull]
        public string AnonymousProperty { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, Inherited = true)]
    public sealed class HtmlElementAttributesAttribute : Attribute
    {
        private readonly string _name;
        [NotNull]
        public string Name { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, Inherited = true)]
    public sealed class HtmlAttributeValueAttribute : Attribute
    {
        private readonly string _name;
        [NotNull]
        public string Name { get; private set; }
    }
}
