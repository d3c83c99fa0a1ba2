namespace RalnoVan.ExceptionHandling.ViewModels
{
    public partial class ExceptionWindowViewModel
    {
        /// <summary>
        /// What the user wrote about the problem, sent with the report.
        /// </summary>
        public string UserNotes { get; set; }
    }
}
