using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace RalnoVan.ReportBuilder.View
{
    /// <summary>
    /// Lists the saved custom text blocks; the ones the user ticks are handed to the side bar's callback for
    /// deletion.
    /// </summary>
    public class CustomBlocksManager : Form
    {
        readonly Action<List<CustomTextBlock>> itsDeleteBlocks;
        readonly CheckedListBox itsBlockList = new CheckedListBox();
        readonly Button itsDeleteButton = new Button();
        readonly Button itsCloseButton = new Button();

        public CustomBlocksManager(IEnumerable<CustomTextBlock> blocks, Action<List<CustomTextBlock>> deleteBlocks)
        {
            itsDeleteBlocks = deleteBlocks;

            itsBlockList.Dock = DockStyle.Fill;
            itsBlockList.CheckOnClick = true;
            itsBlockList.Items.AddRange(blocks.Cast<object>().ToArray());

            itsDeleteButton.Text = nameof(itsDeleteButton);
            itsDeleteButton.Dock = DockStyle.Bottom;
            itsDeleteButton.Click += OnDeleteClick;

            itsCloseButton.Text = nameof(itsCloseButton);
            itsCloseButton.Dock = DockStyle.Bottom;
            itsCloseButton.DialogResult = DialogResult.Cancel;

            Controls.Add(itsBlockList);
            Controls.Add(itsDeleteButton);
            Controls.Add(itsCloseButton);
            CancelButton = itsCloseButton;
            Text = nameof(CustomBlocksManager);
        }

        /// <summary>
        /// Removes a saved block from the store.
        /// </summary>
        public static void DeleteBlock(CustomTextBlock block)
        {
            BlockRepository.DeleteBlock(block);
        }

        void OnDeleteClick(object sender, EventArgs e)
        {
            List<CustomTextBlock> chosen = itsBlockList.CheckedItems.Cast<CustomTextBlock>().ToList();
            itsDeleteBlocks(chosen);
            foreach (CustomTextBlock block in chosen)
                itsBlockList.Items.Remove(block);
        }
    }
}
