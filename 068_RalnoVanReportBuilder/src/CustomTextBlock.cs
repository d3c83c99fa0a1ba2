/*
 * Holds the Id, Title and Description of one stored custom text block, set only by the
 * constructor; ToString renders the title and description on one line.
 */
using System.Diagnostics.CodeAnalysis;

namespace RalnoVan.ReportBuilder
{
    public partial class CustomTextBlock
    {
        public string ItsDescription { get; private set;  }
        public int ItsId { get; private set; }
        public string ItsTitle { get; private set; }

        public CustomTextBlock(int id, string title, string description)
        {
            ItsId = id;
            ItsTitle = title;
            ItsDescription = description;
        }

        public override string ToString()
        {
            return $"blockName: {ItsTitle}, description {ItsDescription}";
        }
        
    }
}
