using System.Windows.Forms;
using RalnoVan.View;
using Xunit;

namespace RalnoVan.Tests.Chanalyzer
{
	using License = RalnoVan.LicenseModule.Models.License;

	public class TrialMenuBarTests
	{
		/// <summary>
		/// The main window's layout applies the licence to the trial bar: a trial shows the bar and the
		/// upload button moves left of it (900 - 200 - 80 - 17 = 603); a full licence hides the bar and
		/// the button goes back to the menu's right end (803).
		/// </summary>
		[Fact]
		public void TrialBarShowsOnlyForATrialAndTheUploadButtonMakesRoomForIt()
		{
			using (var form = new Form { Width = 1000, Height = 300 })
			{
				var menu = new MenuStrip { Dock = DockStyle.None, AutoSize = false, Width = 900 };
				var bar = new TrialMenuBar { Width = 200 };
				var upload = new Button { Width = 80 };
				form.Controls.AddRange(new Control[] { menu, bar, upload });
				form.Show();
				var layout = new MainFormLayout();
				layout.SetMenuStrip(menu);
				layout.SetTrialMenuBar(bar);
				layout.SetFloatingButton(upload);

				layout.ApplyLicenseState(new License { ItsLicenseType = License.LicenseTypeEnum.Trial, ItsTrialDaysRemaining = 5 });
				Assert.True(bar.Visible);
				Assert.Equal(603, upload.Left);

				layout.ApplyLicenseState(new License { ItsLicenseType = License.LicenseTypeEnum.Full });
				Assert.False(bar.Visible);
				Assert.Equal(803, upload.Left);
			}
		}

		/// <summary>
		/// While a load or a device change runs, the main form turns drag and drop off and its main panel
		/// hides, docked to the bottom; when it is done the panel shows again, filling the window.
		/// </summary>
		[Fact]
		public void TheMainPanelHidesWhileALoadRunsAndShowsFillingTheWindowAfter()
		{
			using (var form = new Form { Width = 1000, Height = 300 })
			{
				var panel = new Panel { Dock = DockStyle.Fill };
				form.Controls.Add(panel);
				form.Show();
				var layout = new MainFormLayout();
				layout.SetMainPanel(panel);

				layout.ApplyPanelVisibility(false);
				Assert.False(panel.Visible);
				Assert.Equal(DockStyle.Bottom, panel.Dock);

				layout.ApplyPanelVisibility(true);
				Assert.True(panel.Visible);
				Assert.Equal(DockStyle.Fill, panel.Dock);
			}
		}
	}
}
