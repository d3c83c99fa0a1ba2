/*
 * Describes a settable filter query made of an element type, an inclusive flag and query text.
 */
using RalnoVan.Inssider.Enums;

namespace RalnoVan.Inssider.Models
{
    public interface IFilterQuery
    {
        FilterElementType ItsFilterElementType { get; set; }
        bool ItsInclusiveFilterFlag { get; set; }
        string ItsQueryString { get; set; }
    }
}
