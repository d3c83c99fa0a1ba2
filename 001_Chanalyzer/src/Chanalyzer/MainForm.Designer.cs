using System;
using System.IO;
using System.Windows.Forms;
using RalnoVan.Controller;
using RalnoVan.Event;
using RalnoVan.Infrastructure.Events;
using RalnoVan.View;

namespace Chanalyzer
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        private void OnTabMenuOpened(object sender, EventArgs e)
        {
            if (SharedHolder196.cmq(tabControl) <= EmbeddedResources.GetInt32Value(0))
            {
                return;
            }
            tabSelectedToken = SharedHolder209.cnq(eventAggregator.GetEvent<TabSelectedEvent>(), new Action<TabSelectedEventArgs>(OnTabSelected), EmbeddedResources.GetInt32Value(0) != 0);
            SharedHolder212.cnw(GetCtrlTabWidget(), this, SharedHolder211.cnu(SharedHolder210.cns((ToolStripMenuItem)sender), StringResources.LookupString(40864)));
        }

        private void OnTabSelected(TabSelectedEventArgs e)
        {
            SharedHolder142.cim(eventAggregator.GetEvent<TabSelectedEvent>(), tabSelectedToken);
            SharedHolder214.coa(tabControl, SharedHolder213.cny(e));
        }

        private void EnsureDataDirectories()
        {
            try
            {
                string[] pathParts = new string[EmbeddedResources.GetInt32Value(10)];
                pathParts[EmbeddedResources.GetInt32Value(1)] = SharedHolder215.coc();
                pathParts[EmbeddedResources.GetInt32Value(0)] = StringResources.LookupString(40538);
                char separator = Path.DirectorySeparatorChar;
                pathParts[EmbeddedResources.GetInt32Value(2)] = SharedHolder216.coe(ref separator);
                pathParts[EmbeddedResources.GetInt32Value(16)] = StringResources.LookupString(40551);
                separator = Path.DirectorySeparatorChar;
                pathParts[EmbeddedResources.GetInt32Value(17)] = SharedHolder216.coe(ref separator);
                SharedHolder218.coi(SharedHolder217.cog(pathParts), EmbeddedResources.GetInt32Value(0) != 0);
            }
            catch (UnauthorizedAccessException)
            {
                Holder006.bkw(StringResources.LookupString(40565));
            }
            catch (ArgumentNullException)
            {
                Holder006.bkw(StringResources.LookupString(40653));
            }
            catch (PathTooLongException)
            {
                Holder006.bkw(StringResources.LookupString(40605));
            }
            catch (DirectoryNotFoundException)
            {
                Holder006.bkw(StringResources.LookupString(37245));
            }
            catch (IOException)
            {
                Holder006.bkw(StringResources.LookupString(37346));
            }
            catch (ArgumentException)
            {
                Holder006.bkw(StringResources.LookupString(37307));
            }
        }

        private void OnClearClick(object sender, EventArgs e)
        {
            SaveSelectedTab();
        }

        private void ShowAlterMessage(AlterMessageTextEventArgs e)
        {
            if (SharedHolder061.ccg(this))
            {
                object[] args = new object[EmbeddedResources.GetInt32Value(0)];
                args[EmbeddedResources.GetInt32Value(1)] = e;
                SharedHolder223.cos(this, new AlterMessageTextHandler(ShowAlterMessage), args);
                return;
            }
            if (SharedHolder224.cou(e) != null)
            {
                ShowStatusImage(SharedHolder224.cou(e), SharedHolder225.cow());
            }
            UpdatePanelVisibility();
        }

        private void OnSelectDefaultTab(object sender, EventArgs e)
        {
            if (SharedHolder248.cqq(SharedHolder192.cmi(tabControl)) == 0)
            {
                return;
            }
            TabPage defaultPage = SharedHolder249.cqs(SharedHolder192.cmi(tabControl), appSettings.ReadDefaultSetting<string>(StringResources.LookupString(36913)));
            string tabName = defaultPage == null ? string.Empty : SharedHolder250.cqu(defaultPage);
            RefreshTabControlState();
            if (!SharedHolder211.cnu(tabName, string.Empty))
            {
                SharedHolder251.cqw(tabControl, tabName);
            }
        }

        private void ShowSidePanel()
        {
            SharedHolder022.bzg(devicePanel, EmbeddedResources.GetInt32Value(1) != 0);
        }

        private void UpdateMenuChecks()
        {
            SharedHolder129.chm(deviceMenu, EmbeddedResources.GetInt32Value(0) != 0);
            SharedHolder255.cre(deviceMenu, EmbeddedResources.GetInt32Value(0) != 0);
        }

        private void InitializeMainMenu()
        {
            ToolStripItem[] items = new ToolStripItem[EmbeddedResources.GetInt32Value(2)];
            items[EmbeddedResources.GetInt32Value(1)] = SharedHolder203.cne();
            items[EmbeddedResources.GetInt32Value(0)] = fileMenuItem2;
            menuItems = SharedHolder258.crk(menuStrip, items);
            RefreshMenus();
        }
    }
}
