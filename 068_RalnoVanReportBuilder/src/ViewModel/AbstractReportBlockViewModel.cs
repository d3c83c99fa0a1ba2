using System.Collections.Generic;
using System.Xml;
using Ionic.Zip;
using RalnoVan.ReportBuilder.Interface;

namespace RalnoVan.ReportBuilder.ViewModel
{
    /// <summary>
    ///     This abstract class defines the forms each arbitrary <see cref="IReportBlockViewModel" />'s supertype will take at
    ///     run time necessary to serialize all report items.
    ///     These objects are representative of the fact that many report items may have the same formatting and output
    ///     requirements but different run time values dependent on state (e.g. time since last saved report,
    ///     the thumbnail headers within the reports, and report description fields).
    /// </summary>
    public abstract partial class AbstractReportBlockViewModel
    {
        /// <summary>
        /// This is static and shared by every block instance. It must be assigned before
        /// ResolveReportable runs, because that method reads it without a null check.
        /// </summary>
        private static Dictionary<string, IReportable> bdt;
        private string bdu;
        private string bdv;
        private string bdw;
        private string bdx;
        private string bdy;

        /// <summary>
        ///     Announces to the supertype at runtime what could be used in the type of the report block being generated.
        /// </summary>
        public static Dictionary<string, IReportable> ItsReportableItems
        {
            get => bdt;
            set => bdt = value;
        }

        /// <summary>
        ///     This poperty provides access to the base name for the current report.
        ///     Base names are defined as the title of the report until the document is persisted to disk.
        /// </summary>
        public string ItsBaseName
        {
            get => bdu;
            set => bdu = value;
        }

        /// <summary>
        ///     This property provides access to the set title for the report.
        /// </summary>
        public string ItsTitle
        {
            get => bdv;
            set => bdv = value;
        }

        /// <summary>
        ///     This property provides access to the default description for all reports generated.
        /// </summary>
        public string ItsDefaultDescription
        {
            get => bdw;
            set => bdw = value;
        }

        /// <summary>
        ///     This property provides access to the html content of the description for all reports generated.
        /// </summary>
        public string ItsHtmlDescription
        {
            get => bdx;
            set => bdx = value;
        }

        /// <summary>
        ///     This property provides access to the timestamp for the report creation.
        /// </summary>
        public string ItsTimestamp
        {
            get => bdy;
            set => bdy = value;
        }

        /// <summary>
        ///     This property provides access to the thumbnail height.
        /// </summary>
        protected int ItsThumbnailHeight => ResourceTables.GetInt(34);

        /// <summary>
        ///     This property provides access to the thumbnail width.
        /// </summary>
        protected int ItsThumbnailWidth => ResourceTables.GetInt(164);

        /// <summary>
        ///     Visits a report item at compile time generic report generation in order to use the XmlTextWriter.
        /// </summary>
        /// <param name="writer">The XML file writer for the report.</param>
        /// <param name="zip">The zip file that the report will be placed in.</param>
        /// <param name="imagesOutputDir">The directory to place images in within the zip.</param>
        public virtual void WriteXml(XmlWriter writer, ZipFile zip, string imagesOutputDir)
        {
        }

        /// <summary>
        /// The lookup key is ItsBaseName. A null base name makes Dictionary.TryGetValue throw
        /// ArgumentNullException. If no entry matches, nothing is raised.
        /// </summary>
        internal virtual void ResolveReportable()
        {
            IReportable me;
            if (!ItsReportableItems.TryGetValue(ItsBaseName, out me))
                return;
            // This only runs when a matching reportable exists, and it passes on that item's
            // property-change result.
            this.OnPropertyChanged(me.RaiseAllPropertiesChanged());
        }
    } // end class AbstractReportBlockViewModel
} // end namespace
