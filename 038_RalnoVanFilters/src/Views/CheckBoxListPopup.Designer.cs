using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RalnoVan.Chrome;
using RalnoVan.Diagnostics;
using Ninject;

namespace RalnoVan.Filters.Views
{
    public class CheckBoxListPopup : UserControl
    {
        /// <summary>
        /// Fired when one of the options is checked or unchecked.
        /// </summary>
        public readonly RegisteredEventHandler<ItemCheckEventArgs> ItemCheckEventHandler = new RegisteredEventHandler<ItemCheckEventArgs>();
        private AbstractColorScheme colorScheme;
        private IContainer components;

        #region Init

        public CheckBoxListPopup()
        {
            InitializeComponent();
            ResetColorScheme();
        }

        /// <summary>
        /// Stacks the option checkboxes from the top and widens the control to the widest one.
        /// </summary>
        private void FilterCheckBoxList_LayoutComplete(object sender, EventArgs e)
        {
            int controlY = 0;
            var ctrls = Controls.GetEnumerator();
            using (ctrls as IDisposable)
            {
                while (ctrls.MoveNext())
                {
                    var checkbox = (CheckBox)ctrls.Current;
                    checkbox.Location = new Point(0, controlY);
                    controlY = checkbox.Bottom;
                    if (Width < checkbox.Width)
                    {
                        Width = checkbox.Width; // showing the longest CheckBox's Width
                    }
                }
            }
        }

        #endregion

        #region Functions and Methods
        public void ResetColorScheme()
        {
            colorScheme = DependencyInjectionKernel.Components.Get<StyleProvider>().DefaultColorScheme;
            ApplyColorScheme();
        }

        /// <summary>
        /// Applies the current color scheme to this control and its checkboxes.
        /// </summary>
        private void ApplyColorScheme()
        {
            var ctrls = Controls.GetEnumerator();
            using (ctrls as IDisposable)
            {
                while (ctrls.MoveNext())
                {
                    var checkbox = (CheckBox)ctrls.Current;
                    checkbox.BackColor = colorScheme.BackgroundColor;
                    checkbox.ForeColor = colorScheme.TextColor;
                }
            }
            BackColor = colorScheme.BackgroundColor;
        }

        /// <summary>
        /// Unchecks all options without raising the ItemCheck event.
        /// </summary>
        public void Clear()
        {
            bool hide = false;
            var collection = Controls.GetEnumerator();
            using (collection as IDisposable)
            {
                while (collection.MoveNext())
                {
                    var ctrl = (CheckBox)collection.Current;
                    ctrl.CheckedChanged -= OnCheckedChanged;
                    ctrl.Checked = hide; // resetting all previously loaded CheckBoxes.
                    ctrl.CheckedChanged += OnCheckedChanged;
                }
            }
        }

        /// <summary>
        /// Populates the list with checkboxes reading from the given array of options
        /// and then raises the ItemCheck event when they are checked.
        /// </summary>
        /// <param name="options">An array representing the collection of options to add to the list.</param>
        public void SetOptions(string[] options)
        {
            CheckBox last = null; // reference to the last options added to the list
            Controls.Clear();
            if (options.Length < 1)
            {
                return;
            }
            foreach (var option in options)
            {
                var checkbox = new CheckBox
                {
                    BackColor = colorScheme.BackgroundColor,
                    ForeColor = colorScheme.TextColor,
                    Text = option,
                    AutoSize = true,
                    Padding = new Padding(5, 0, 0, 0)
                };
                last = checkbox;
                last.CheckedChanged += OnCheckedChanged;
                Controls.Add(last);
            }
            FilterCheckBoxList_LayoutComplete(this, EventArgs.Empty);
        }
                
        /// <summary>
        /// Lays out the option checkboxes once the control is loaded.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            FilterCheckBoxList_LayoutComplete(this, e);
        }
        #endregion

        #region Events

        private void OnCheckedChanged(object sender, EventArgs e)
        {
            CheckBox option = sender as CheckBox;
            ItemCheckEventHandler.Fire(sender, new ItemCheckEventArgs(Controls.IndexOf(option), option.CheckState, option.CheckState));

        }
        public void UncheckOptionAt(int index)
        {
            if (Controls.Count > index) {
                ((CheckBox)Controls[index]).Checked = false;
            }
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CheckBoxListPopup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.DoubleBuffered = true;
            this.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.Name = ResourceStrings.Lookup(14627);
            this.Size = new System.Drawing.Size(80, 84);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
