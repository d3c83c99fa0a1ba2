using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RalnoVan.Controller;
using RalnoVan.Model;

namespace RalnoVan.View
{
    /// <summary>
    /// The oldest channel grid (declared nowhere; the oldest view collection creates it over the density
    /// controller and hands it to the density and Wi-Fi controllers): a table of the channels the networks
    /// are on, with the number of networks on each, reported as a table. Its other feed members draw
    /// nothing in this plainest unit.
    /// </summary>
    public class ChannelGridUnit : ChanalyzerBaseView
    {
        private readonly DataGridView channelGrid;

        public ChannelGridUnit()
        {
            channelGrid = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                RowHeadersVisible = false,
                Name = "ChannelGrid"
            };
            channelGrid.Columns.Add("Channel", "Channel");
            channelGrid.Columns.Add("Networks", "Networks");
            Controls.Add(channelGrid);
            Name = "ChannelGridUnit";
        }

        public ChannelGridUnit(DensityController densityController)
            : this()
        {
        }

        public virtual bool IsNull
        {
            get { return false; }
        }

        public override string DisplayedName
        {
            get { return "Channels"; }
        }

        public virtual void Close()
        {
        }

        /// <summary>The grid's header and rows, one string a cell.</summary>
        public virtual string[][] GetHtmlTable()
        {
            var table = new List<string[]> { channelGrid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText).ToArray() };
            foreach (DataGridViewRow row in channelGrid.Rows)
                table.Add(row.Cells.Cast<DataGridViewCell>().Select(c => System.Convert.ToString(c.Value)).ToArray());
            return table.ToArray();
        }

        public override string[][] GetReportHtmlTable()
        {
            return GetHtmlTable();
        }

        public override bool IsReportable()
        {
            return true;
        }

        public override ReportType MyReportType()
        {
            return ReportType.Channel;
        }

        public virtual void ReconfigureForIsc()
        {
            channelGrid.Rows.Clear();
        }

        public virtual void SwitchXAxisStyle(XAxisStylesEnum style)
        {
        }

        public virtual void UpdateChannelData()
        {
        }

        /// <summary>One row a channel the rows' networks are on, in channel order, with its count of networks.</summary>
        public virtual void UpdateChannelNetworkData(SortableBindingList<WifiTableRow> rows)
        {
            channelGrid.Rows.Clear();
            foreach (var channel in rows.GroupBy(r => r.ItsLowestChannel).OrderBy(g => g.Key))
                channelGrid.Rows.Add(channel.Key.ToString(), channel.Count().ToString());
        }

        public virtual void UpdateChannelSparklines(List<SweepData> sweepData)
        {
        }
    }
}
