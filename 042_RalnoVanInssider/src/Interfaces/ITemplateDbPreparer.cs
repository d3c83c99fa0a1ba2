namespace RalnoVan.Inssider.Interfaces
{
    public interface ITemplateDbPreparer
    {
        /// <returns>Path of the template db file.</returns>
        string PrepareTemplateDb();
    }
}
