using System.Xml;
using Ionic.Zip;

namespace RalnoVan.ReportBuilder.ViewModel
{
	/// <summary>
	///     This class defines a page break inside an actual report. The element will add a page break when generated.
	/// </summary>
	public sealed class PageBreakViewModel : AbstractReportBlockViewModel
	{
		/// <summary>
		///     Default constructor.
		/// </summary>
		public PageBreakViewModel()
		{
			// The base name is set at construction so ResolveReportable can find an entry under
			// it.
			this.ItsBaseName = EmbeddedResourceTable.LookupString(12705);
		} // end PageBreakViewModel()

		/// <summary>
		///     Overrides the abstract method method to constructs an XML representation of the <see cref="PageBreakViewModel" />.
		///     This information is stored in the XmlTextWriter.
		/// </summary>
		/// <param name="writer">Write of the file being written to.</param>
		/// <param name="zip">The zip file that contains the report.</param>
		/// <param name="imagesOutputDir">The directory that you should put images into in the zip file.</param>
		public override void WriteXml(XmlWriter writer, ZipFile zip, string imagesOutputDir)
		{
			// One element with two text children. The page break adds nothing to the zip.
			writer.WriteStartElement(EmbeddedResourceTable.LookupString(12653));
			writer.WriteElementString(EmbeddedResourceTable.LookupString(13042), EmbeddedResourceTable.LookupString(13001));
			writer.WriteElementString(EmbeddedResourceTable.LookupString(13820), EmbeddedResourceTable.LookupString(13756));
			// This closes the element opened above. If the pair is unbalanced, later blocks would
			// nest inside the page break.
			writer.WriteEndElement();
		} // end WriteXml()
	} // end class PageBreakViewModel
} // end namespace
