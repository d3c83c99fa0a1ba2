using System;

namespace RalnoVan.Infrastructure.Properties
{
    /// <summary>
    /// Specify different kinds of uses of a symbol.
    /// </summary>
    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// Symbol uses as the default entry element. Includes resolve, default access, being assigned, or used explicitly
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,

        /// <summary>
        /// Symbol uses from read, or GET access
        /// </summary>
        Access = 1 << 0,

        /// <summary>
        /// Symbol uses from a write, or SET access
        /// </summary>
        Assign = 1 << 1,

        /// <summary>
        /// Symbols instantiation
        /// </summary>
        InstantiatedWithFixedConstructorSignature = 1 << 2,

        /// <summary>
        /// Symbol instantiation via type initialize through reflection
        /// </summary>
        InstantiatedNoFixedConstructorSignature = 1 << 3
    }

    /// <summary>
    /// Specify what is considered to be used implicitly when marking
    /// </summary>
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        /// <summary>
        /// Default behaviour of <see cref="Itself"/>
        /// </summary>
        Default = Itself,

        /// <summary>
        /// Target the symbol used as itself
        /// </summary>
        Itself = 1 << 0,

        /// <summary>
        /// Mark every member of the implicit use as used
        /// </summary>
        Members = 1 << 1,

        /// <summary>
        /// Mark both the implicit use and members as used
        /// </summary>
        WithMembers = Itself | Members
    }
}
