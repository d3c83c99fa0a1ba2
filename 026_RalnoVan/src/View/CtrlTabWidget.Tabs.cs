using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

namespace RalnoVan.View
{
    public partial class CtrlTabWidget
    {
        /// <summary>
        /// Lists the main form's tabs again after one was added or removed (the labels are rebuilt).
        /// </summary>
        public void UpdateTabs(TabControl.TabPageCollection tabs)
        {
            ItsTabPages = tabs;
        }

        /// <summary>
        /// As UpdateTabs; the main form calls it after a tab is closed.
        /// </summary>
        public void SetTabs(TabControl.TabPageCollection tabs)
        {
            ItsTabPages = tabs;
        }

        /// <summary>
        /// The tab index of the highlighted label (its Tag, as the TabSelectedEvent sends it); empty
        /// while the widget lists no tabs.
        /// </summary>
        public List<int> SelectedIndices
        {
            get
            {
                var indices = new List<int>(1);
                if (SelectedIndex >= 0 && SelectedIndex < _tblModeTabs.Controls.Count)
                {
                    indices.Add(Convert.ToInt32(_tblModeTabs.Controls[SelectedIndex].Tag, CultureInfo.InvariantCulture));
                }
                return indices;
            }
        }
    }
}
