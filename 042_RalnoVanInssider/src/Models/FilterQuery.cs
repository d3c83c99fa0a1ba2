using RalnoVan.Inssider.Enums;

namespace RalnoVan.Inssider.Models
{
    /// <summary>
    /// One filter as typed: the text, whether matches are kept (inclusive) or excluded, and the
    /// field it is for, which the handler of that field sets.
    /// </summary>
    public class FilterQuery : IFilterQuery, Interfaces.IFilterQuery
    {
        public FilterQuery(string queryString, bool inclusiveFilterFlag)
        {
            ItsQueryString = queryString;
            ItsInclusiveFilterFlag = inclusiveFilterFlag;
        }

        public FilterElementType ItsFilterElementType { get; set; }

        public bool ItsInclusiveFilterFlag { get; set; }

        public string ItsQueryString { get; set; }

        /// <summary>
        /// The same filter: same field and direction, and the same text ignoring case and the
        /// spaces around it.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as FilterQuery;
            return other != null && other.ItsFilterElementType == ItsFilterElementType
                && other.ItsInclusiveFilterFlag == ItsInclusiveFilterFlag
                && string.Equals(Text(other), Text(this), System.StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return ((int)ItsFilterElementType * 397) ^ Text(this).ToUpperInvariant().GetHashCode();
        }

        private static string Text(FilterQuery query)
        {
            return (query.ItsQueryString ?? string.Empty).Trim();
        }
    }
}
