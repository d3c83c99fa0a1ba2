using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace RalnoVan.View
{
    /// <summary>
    /// The tab that lists the interferer identifier blocks one under another.
    /// </summary>
    public class InterfererIdentifierManagerView : UserControl
    {
        private readonly FlowLayoutPanel itsBlockPanel;

        public InterfererIdentifierManagerView()
        {
            itsBlockPanel = new FlowLayoutPanel
            {
                Dock = DockStyle.Fill,
                FlowDirection = FlowDirection.TopDown,
                WrapContents = false,
                AutoScroll = true
            };
            Controls.Add(itsBlockPanel);
            Name = "InterfererIdentifierManagerView";
        }

        /// <summary>
        /// The blocks shown, in order.
        /// </summary>
        public IList<InterfererIdentifierBlock> ItsBlocks
        {
            get { return itsBlockPanel.Controls.OfType<InterfererIdentifierBlock>().ToList(); }
        }

        public void AddBlocks(InterfererIdentifierBlock[] blocks)
        {
            itsBlockPanel.Controls.AddRange(blocks);
        }

        /// <summary>
        /// Takes every block off the view and hands them back, so their owner can unhook them.
        /// </summary>
        public IList<InterfererIdentifierBlock> ClearInterfererIdentifiers()
        {
            var blocks = ItsBlocks;
            itsBlockPanel.Controls.Clear();
            return blocks;
        }

        public void RemoveBlock(InterfererIdentifierBlock block)
        {
            itsBlockPanel.Controls.Remove(block);
        }

        /// <summary>
        /// Lays the blocks out again after they were added.
        /// </summary>
        public void Rebuild()
        {
            itsBlockPanel.PerformLayout();
            Invalidate(true);
        }

        /// <summary>
        /// Redraws one block after its trace changed.
        /// </summary>
        public void UpdateBlock(InterfererIdentifierBlock block)
        {
            block.Invalidate();
        }

        /// <summary>
        /// Toggles the selection of the block with this key (the block leaves that to its receiver)
        /// and hands it back; null when no block has the key.
        /// </summary>
        public InterfererIdentifierBlock UpdateBlock(int interfererIdentifierKey)
        {
            var block = ItsBlocks.FirstOrDefault(b => b.ItsInterfererIdentifierKey == interfererIdentifierKey);
            if (block != null)
            {
                block.ItsSelectedFlag = !block.ItsSelectedFlag;
                block.Invalidate();
            }

            return block;
        }

        public void ResetColorScheme()
        {
            foreach (var block in ItsBlocks)
            {
                block.ResetColorScheme();
            }
        }
    }
}
