/*
 * Declares marker attributes that tag assemblies, methods, parameters, properties and fields with
 * view, template, section or HTML meaning. None of them carries behaviour: they hold at most a
 * name or a base path. The location-format attributes take a format string without storing it.
 * They affect nothing unless something reads them through reflection.
 */
namespace RalnoVan.Infrastructure.Properties
{
    #region

    using System;

    #endregion

    /// <summary>
    /// AllowMultiple lets one assembly declare several formats of this kind; the format argument is
    /// accepted but not kept, so it cannot be read back at run time.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcAreaMasterLocationFormatAttribute : Attribute
    {
        public AspMvcAreaMasterLocationFormatAttribute(string format)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcAreaPartialViewLocationFormatAttribute : Attribute
    {
        public AspMvcAreaPartialViewLocationFormatAttribute(string format)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcAreaViewLocationFormatAttribute : Attribute
    {
        public AspMvcAreaViewLocationFormatAttribute(string format)
        {
        }
    }

    /// <summary>
    /// Same pattern as the area variants above, for non-area master, partial view and view
    /// locations.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcMasterLocationFormatAttribute : Attribute
    {
        public AspMvcMasterLocationFormatAttribute(string format)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcPartialViewLocationFormatAttribute : Attribute
    {
        public AspMvcPartialViewLocationFormatAttribute(string format)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcViewLocationFormatAttribute : Attribute
    {
        public AspMvcViewLocationFormatAttribute(string format)
        {
        }
    }

    /// <summary>
    /// Parameter-only markers with no members; applying them is the whole signal.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AspMvcMasterAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AspMvcModelTypeAttribute : Attribute
    {
    }

    /// <summary>
    /// Derives from PathReferenceAttribute and so inherits BasePath, but its own AttributeUsage
    /// widens the targets to methods as well as parameters. It declares no constructor, so only the
    /// parameterless base constructor runs and BasePath stays unset.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
    public sealed class AspMvcPartialViewAttribute : PathReferenceAttribute
    {
    }

    /// <summary>
    /// Can mark a class or a method, unlike the neighbouring parameter-only markers.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public sealed class AspMvcSupressViewErrorAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AspMvcDisplayTemplateAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AspMvcEditorTemplateAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AspMvcTemplateAttribute : Attribute
    {
    }

    /// <summary>
    /// Built like AspMvcPartialViewAttribute: a PathReferenceAttribute subclass usable on methods
    /// and parameters.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
    public sealed class AspMvcViewAttribute : PathReferenceAttribute
    {
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter)]
    public sealed class AspMvcActionSelectorAttribute : Attribute
    {
    }

    /// <summary>
    /// Inherited = true lets lookups that ask for inherited attributes find this mark on derived
    /// members; the name, when given, is kept behind a private setter.
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter,
        Inherited = true)]
    public sealed class HtmlElementAttributesAttribute : Attribute
    {
        private string _name;

        /// <summary>
        /// The parameterless form leaves Name at null; use the other constructor to supply one.
        /// </summary>
        public HtmlElementAttributesAttribute()
        {
        }

        public HtmlElementAttributesAttribute(
            [NotNull]
            string
                name) =>
            Name = name;

        [NotNull]
        public string Name
        {
            get => _name;
            private set => _name = value;
        }
    }

    [AttributeUsage(
        AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter,
        Inherited = true)]
    public sealed class HtmlAttributeValueAttribute : Attribute
    {
        private string _name;

        /// <summary>
        /// Unlike HtmlElementAttributesAttribute, there is no parameterless constructor, so a name
        /// must always be supplied.
        /// </summary>
        public HtmlAttributeValueAttribute(
            [NotNull]
            string
                name) =>
            Name = name;

        [NotNull]
        public string Name
        {
            get => _name;
            private set => _name = value;
        }
    }

    /// <summary>
    ///     Razor attribute. Indicates that the marked parameter or method is a Razor section.
    ///     Use this attribute for custom wrappers similar to
    ///     <c>System.Web.WebPages.WebPageBase.RenderSection(String)</c>
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Method, Inherited = true)]
    public sealed class RazorSectionAttribute : Attribute
    {
    }
}
