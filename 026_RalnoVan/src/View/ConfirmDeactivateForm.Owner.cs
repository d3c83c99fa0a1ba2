namespace RalnoVan.View
{
	using System.Windows.Forms;
	using RalnoVan.Diagnostics.IoC;
	using RalnoVan.Interface;
	using Ninject;

	public partial class ConfirmDeactivateForm
	{
		/// <summary>
		/// The About form opens this dialog over itself; on confirmation both close and the
		/// licence is released through the container's authentication service.
		/// </summary>
		public ConfirmDeactivateForm(Form formToClose)
		{
			ItsFormToClose = formToClose;
			ItsAuthenticationService = DependencyInjection.Instance.ItsKernel.Get<IChanalyzerAuthenticationService>();
			InitializeComponent();
		}
	}
}
