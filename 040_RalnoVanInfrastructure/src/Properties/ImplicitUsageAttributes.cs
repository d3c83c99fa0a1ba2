/*
 * Defines attributes that mark code as implicitly used, public API, handled at once, pure, or a
 * path reference. MeansImplicitUseAttribute stores a use-kind and target flag pair whose enum
 * types come from the Services namespace. PathReferenceAttribute stores a base path and is the
 * base of the view attributes in the same namespace. All stored values are set only by
 * constructors.
 */
#region

using System;
using RalnoVan.Infrastructure.Services;

#endregion

namespace RalnoVan.Infrastructure.Properties
{
    /// <summary>
    ///     When applied to an attribute, the decorated attribute behaves the same as <see cref="UsedImplicitlyAttribute" />.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class MeansImplicitUseAttribute : Attribute
    {
        private ImplicitUseKindFlags _useKindFlags;
        private ImplicitUseTargetFlags _targetFlags;

        /// <summary>
        /// Each shorter constructor chains to the two-argument one and fills the omitted flag with
        /// Default, so both properties are always assigned.
        /// </summary>
        public MeansImplicitUseAttribute()
            : this(ImplicitUseKindFlags.Default)
        {
        }

        public MeansImplicitUseAttribute(ImplicitUseKindFlags useKindFlags)
            : this(useKindFlags, ImplicitUseTargetFlags.Default)
        {
        }

        public MeansImplicitUseAttribute(ImplicitUseTargetFlags targetFlags)
            : this(ImplicitUseKindFlags.Default, targetFlags)
        {
        }

        public MeansImplicitUseAttribute(
            ImplicitUseKindFlags useKindFlags,
            ImplicitUseTargetFlags targetFlags)
        {
            UseKindFlags = useKindFlags;
            TargetFlags = targetFlags;
        }

        /// <summary>
        /// Private setters keep the flags fixed once the attribute is built.
        /// </summary>
        [UsedImplicitly]
        public ImplicitUseKindFlags UseKindFlags
        {
            get => _useKindFlags;
            private set => _useKindFlags = value;
        }

        [UsedImplicitly]
        public ImplicitUseTargetFlags TargetFlags
        {
            get => _targetFlags;
            private set => _targetFlags = value;
        }
    }

    /// <summary>
    ///     Marks symbols that are part of the public API, so that usage inspections
    ///     do not report them as unused
    /// </summary>
    [MeansImplicitUse]
    public sealed class PublicAPIAttribute : Attribute
    {
        /// <summary>
        /// The class is tagged with MeansImplicitUse through its parameterless constructor, so it
        /// carries Default kind and target flags.
        /// </summary>
        private string _comment;

        /// <summary>
        /// The parameterless form leaves Comment null.
        /// </summary>
        public PublicAPIAttribute()
        {
        }

        public PublicAPIAttribute(
            [NotNull] string
                comment) =>
            Comment = comment;

        [NotNull]
        public string Comment
        {
            get => _comment;
            private set => _comment = value;
        }
    }

    /// <summary>
    /// Marker-only attributes with no members, so applying them is the whole signal.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, Inherited = true)]
    public sealed class InstantHandleAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method, Inherited = true)]
    public sealed class PureAttribute : Attribute
    {
    }

    /// <summary>
    /// Left unsealed so that AspMvcPartialViewAttribute and AspMvcViewAttribute can derive from it;
    /// those subclasses reach only the parameterless constructor.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public class PathReferenceAttribute : Attribute
    {
        private string _basePath;

        public PathReferenceAttribute()
        {
        }

        /// <summary>
        /// The basePath parameter is itself marked with this attribute.
        /// </summary>
        public PathReferenceAttribute(
            [PathReference]
            string
                basePath) =>
            BasePath = basePath;

        [NotNull]
        public string BasePath
        {
            get => _basePath;
            private set => _basePath = value;
        }
    }
}
