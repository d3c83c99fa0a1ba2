/*
 * Contract for one filter rule: the element type it targets, its query text and an inclusive flag.
 */
using RalnoVan.Inssider.Enums;

namespace RalnoVan.Inssider.Interfaces
{
    public interface IFilterQuery
    {
        FilterElementType ItsFilterElementType { get; set;  }

        bool ItsInclusiveFilterFlag { get; set; }

        string ItsQueryString { get; set; }
    }
}
