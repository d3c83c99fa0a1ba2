/*
 * Shows a small floating strip with a mode label and more-info, accept and cancel buttons for the
 * range selector's density tool. The label text is data-bound to the controller's DensityToolText,
 * and the Format handler turns that RangeSelectorModeEnum value into a localized caption. Button
 * clicks go out through the event aggregator: accept applies the tool and publishes mode None,
 * cancel publishes Cancel, and more-info toggles DisplayDensityToolWarningEvent. Incoming
 * RangeSelectorMovedEvent positions recenter the strip, mode changes hide the warnings, and
 * ColorSchemeChangedEvent reloads colors and images from StyleProvider.
 */
using RalnoVan.Chrome;
using RalnoVan.Controller;
using RalnoVan.Diagnostics.IoC;
using RalnoVan.Enum;
using RalnoVan.Event;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.Helpers;
using Ninject;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RalnoVan.View
{
    public class DensityToolView : UserControl
    {
        #region Private Members

        IEventAggregator _eventAggregator;
        DensityToolController _densityToolController;
        StyleProvider _styleProvider;
        /// <summary>
        /// Binding of _infoLabel.Text to the controller, kept in a field so its Format handler can
        /// be detached again in UnsuscribeFromRequiredEvents.
        /// </summary>
        Binding _infoDisplay = null;

        /// <summary>
        /// Tokens returned by the aggregator subscriptions; they are the only handle Dispose(bool)
        /// has for unsubscribing these handlers.
        /// </summary>
        Infrastructure.Events.SubscriptionToken _rangeSelectorEventToken;
        Infrastructure.Events.SubscriptionToken _rangeSelectorMovedEventToken;
        Infrastructure.Events.SubscriptionToken _colorSchemeChangedToken;
        /// <summary>
        /// True while warnings were last requested through DisplayDensityToolWarningEvent; the
        /// more-info button toggles it and every hide path clears it.
        /// </summary>
        bool _isDisplayingWarnings = false;

        #endregion

        #region Constructors

        public DensityToolView()
        {
            // Order matters: the designer controls must exist before Initialize binds _infoLabel,
            // and _infoDisplay must exist before SubscribeToRequiredEvents attaches its Format
            // handler.
            InitializeComponent();
            Initialize();
            SubscribeToRequiredEvents();
        }

        private void Initialize()
        {
            // Services are resolved from the shared Ninject kernel; _styleProvider must be set
            // before ResetColorScheme at the end of this method reads it.
            _eventAggregator = DependencyInjection.Instance.ItsKernel.Get<IEventAggregator>();
            _densityToolController = DependencyInjection.Instance.ItsKernel.Get<DensityToolController>();
            _styleProvider = DependencyInjection.Instance.ItsKernel.Get<StyleProvider>();

            _infoDisplay = new Binding("Text", _densityToolController, "DensityToolText");
            _infoLabel.DataBindings.Add(_infoDisplay);

            Visible = false;

            ResetColorScheme();
        }

        #region IDisposable Methods

        /// <summary>
        /// This hides rather than overrides Component.Dispose; event tokens are released in
        /// Dispose(bool), so calls through Control or IDisposable also unsubscribe.
        /// </summary>
        public new void Dispose()
        {
            base.Dispose();
        }

        #endregion

        #endregion

        #region Private Methods

        #region EventHandling

        /// <summary>
        /// Each handler here has a matching removal in UnsuscribeFromRequiredEvents; removing a new
        /// delegate with the same target and method detaches the one added here, so the two lists
        /// must stay in step.
        /// </summary>
        private void SubscribeToRequiredEvents()
        {
            //DataBinding Event
            _acceptButton.Click += new EventHandler(_acceptButton_Click);
            _cancelButton.Click += new EventHandler(_cancelButton_Click);
            _moreInfoButton.Click += new EventHandler(_moreInformationButton_Click);
            // MouseLeave is hooked on every child as well as on the control itself, because
            // leaving the control by way of a child raises it only on that child; the handler then
            // checks whether the cursor really left the whole control.
            _moreInfoButton.MouseLeave += new EventHandler(StopDisplayingWarings_Click);
            _cancelButton.MouseLeave += new EventHandler(StopDisplayingWarings_Click);
            _acceptButton.MouseLeave += new EventHandler(StopDisplayingWarings_Click);
            _infoLabel.MouseLeave += new EventHandler(StopDisplayingWarings_Click);
            MouseLeave += new EventHandler(StopDisplayingWarings_Click);
            _infoDisplay.Format += new ConvertEventHandler(_infoDisplay_Format);


            //Color Change Event
            _colorSchemeChangedToken = _eventAggregator.GetEvent<ColorSchemeChangedEvent>().Subscribe(
                (EventArgs e) => ResetColorScheme(e)
            );

            // A mode other than None hides the warnings (ModeHasChanged), and each selector move
            // recenters the strip on the new position (MoveToolView).
            _rangeSelectorEventToken = _eventAggregator.GetEvent<RangeSelectorEvent>().Subscribe(
                (e) => ModeHasChanged(e)
            );

            _rangeSelectorMovedEventToken = _eventAggregator.GetEvent<RangeSelectorMovedEvent>().Subscribe(
            (int i) => MoveToolView(i)
            );
        }
        private void UnsuscribeFromRequiredEvents()
        {
            //DataBinding Event
            _acceptButton.Click -= new EventHandler(_acceptButton_Click);
            _cancelButton.Click -= new EventHandler(_cancelButton_Click);
            _moreInfoButton.Click -= new EventHandler(_moreInformationButton_Click);
            _moreInfoButton.MouseLeave -= new EventHandler(StopDisplayingWarings_Click);
            _cancelButton.MouseLeave -= new EventHandler(StopDisplayingWarings_Click);
            _acceptButton.MouseLeave -= new EventHandler(StopDisplayingWarings_Click);
            _infoLabel.MouseLeave -= new EventHandler(StopDisplayingWarings_Click);
            MouseLeave -= new EventHandler(StopDisplayingWarings_Click);
            _infoDisplay.Format -= new ConvertEventHandler(_infoDisplay_Format);


            //Color Change Event 
            _eventAggregator.GetEvent<ColorSchemeChangedEvent>().Unsubscribe(_colorSchemeChangedToken);

            //Range Selector Moved Event
            _eventAggregator.GetEvent<RangeSelectorEvent>().Unsubscribe(_rangeSelectorEventToken);

            _eventAggregator.GetEvent<RangeSelectorMovedEvent>().Unsubscribe(_rangeSelectorMovedEventToken);
        }
        #endregion

        private void _infoDisplay_Format(object sender, ConvertEventArgs cevent)
        {
            // The bound value must unbox as RangeSelectorModeEnum; None, Cancel and any other
            // value fall to the default and leave the label empty.
            switch ((RangeSelectorModeEnum)cevent.Value)
            {
                case RangeSelectorModeEnum.Zoom:
                    {
                        cevent.Value = LocalizedValueResolver.Localize("DensityTool_Zoom");
                        break;
                    }
                case RangeSelectorModeEnum.DeviceFinder:
                    {
                        cevent.Value = LocalizedValueResolver.Localize("DensityTool_DeviceFinder");
                        break;
                    }
                case RangeSelectorModeEnum.Interferer:
                    {
                        cevent.Value = LocalizedValueResolver.Localize("DensityTool_Interferer");
                        break;
                    }
                default:
                    {
                        cevent.Value = string.Empty;
                        break;
                    }


            }
        }

        /// <summary>
        /// Centers the panel on the selector position, clamped so it stays within 0..Width.
        /// Example: leftSide 50, panel width 132 gives 50 - 66 = -16, clamped to 0. The bounds
        /// are in this control's coordinates, the same as Location.
        /// </summary>
        private void MoveToolView(int leftSide)
        {
            // Integer division: a 133-pixel-wide panel centers on leftSide - 66.
            int newLeft = leftSide - _displayPanel.Width / 2;

            if (newLeft < 0)
                newLeft = 0;
            else if (newLeft + _displayPanel.Width > Width)
                newLeft = Width - _displayPanel.Width;

            _displayPanel.Location = new Point(newLeft, this._displayPanel.Location.Y);
        }

        private void ModeHasChanged(RangeSelectorModeEnum rangeSelectorModeEnum)
        {
            // None is what the accept button publishes, so it leaves the warning state alone;
            // Zoom, DeviceFinder, Interferer and Cancel all hide the warnings.
            if (rangeSelectorModeEnum == RangeSelectorModeEnum.None)
                return;

            StopDisplayingWarings_Click();
        }

        private void ResetColorScheme(EventArgs e)
        {
            ResetColorScheme();
        }

        private void StopDisplayingWarings_Click(object sender, EventArgs e)
        {
            // Cursor.Position is in screen coordinates and is converted to client coordinates
            // first; moving from one child to another, or onto the control's own surface, keeps
            // the warnings up.
            if (_isDisplayingWarnings && !ClientRectangle.Contains(PointToClient(Cursor.Position)))
                StopDisplayingWarings_Click();
        }

        #region UserActionHandlers

        private void StopDisplayingWarings_Click()
        {
            // Publishes false on every call, even when warnings were already off.
            _isDisplayingWarnings = false;
            _eventAggregator.GetEvent<DisplayDensityToolWarningEvent>().Publish(false);
        }

        private void _moreInformationButton_Click(object sender, EventArgs e)
        {
            // Toggles the flag and publishes the new state, so a second click hides the warnings
            // again.
            _isDisplayingWarnings = !_isDisplayingWarnings;
            _eventAggregator.GetEvent<DisplayDensityToolWarningEvent>().Publish(_isDisplayingWarnings);
        }

        private void _acceptButton_Click(object sender, EventArgs e)
        {
            // ApplyTool runs before None is published to end the selector mode; ModeHasChanged
            // ignores this None, so the warning state stays as it was.
            _densityToolController.ApplyTool();
            _eventAggregator.GetEvent<RangeSelectorEvent>().Publish(RangeSelectorModeEnum.None);
        }

        private void _cancelButton_Click(object sender, EventArgs e)
        {
            // Cancel ends the selector without ApplyTool, and ModeHasChanged answers it by hiding
            // the warnings.
            _eventAggregator.GetEvent<RangeSelectorEvent>().Publish(RangeSelectorModeEnum.Cancel);
        }

        #endregion

        private void ResetColorScheme()
        {
            _infoLabel.ForeColor = _styleProvider.ItsDisplayColorScheme.ItsForeColor;
            // One chained assignment gives all three buttons the same hover and pressed back
            // color.
            _acceptButton.FlatAppearance.MouseOverBackColor = _cancelButton.FlatAppearance.MouseOverBackColor = _moreInfoButton.FlatAppearance.MouseOverBackColor =
            _acceptButton.FlatAppearance.MouseDownBackColor = _cancelButton.FlatAppearance.MouseDownBackColor = _moreInfoButton.FlatAppearance.MouseDownBackColor =
                _styleProvider.ItsDisplayColorScheme.ItsSelectedItemBackColor;

            _moreInfoButton.BackgroundImage = _styleProvider.ItsDispalyImageScheme.ItsMoreInfoImage;
            _acceptButton.BackgroundImage = _styleProvider.ItsDispalyImageScheme.ItsAcceptImage;
            _cancelButton.BackgroundImage = _styleProvider.ItsDispalyImageScheme.ItsDeleteImage;
            // Repaints so the new colors show at once.
            Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Handlers are detached only on the disposing path, which is also where the
                // aggregator tokens are released.
                UnsuscribeFromRequiredEvents();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Designer Generated Code

        private Panel _displayPanel;
        private Button _cancelButton;
        private Button _acceptButton;
        private Button _moreInfoButton;
        private Label _infoLabel;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Children docked Left are laid out in reverse of their Controls.Add order, so the label
        /// sits leftmost and cancel rightmost, matching Locations 0, 60, 84 and 108. The auto-sized
        /// panel is therefore 60 + 3 × 24 = 132 wide, which is the width MoveToolView centers.
        /// </summary>
        private void InitializeComponent()
        {
            this._displayPanel = new Panel();
            this._cancelButton = new Button();
            this._acceptButton = new Button();
            this._moreInfoButton = new Button();
            this._infoLabel = new Label();

            this._displayPanel.SuspendLayout();
            this.SuspendLayout();

            this._displayPanel.Anchor = AnchorStyles.Left;
            this._displayPanel.AutoSize = true;
            this._displayPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this._displayPanel.Controls.Add(this._cancelButton);
            this._displayPanel.Controls.Add(this._acceptButton);
            this._displayPanel.Controls.Add(this._moreInfoButton);
            this._displayPanel.Controls.Add(this._infoLabel);
            this._displayPanel.Location = new Point(3, 14);
            this._displayPanel.MinimumSize = new Size(0, 24);
            this._displayPanel.Name = "_displayPanel";
            this._displayPanel.Size = new Size(132, 24);
            this._displayPanel.TabIndex = 6;

            this._cancelButton.BackgroundImageLayout = ImageLayout.Center;
            this._cancelButton.Dock = DockStyle.Left;
            this._cancelButton.FlatAppearance.BorderSize = 0;
            this._cancelButton.FlatStyle = FlatStyle.Flat;
            this._cancelButton.Location = new Point(108, 0);
            this._cancelButton.MinimumSize = new Size(24, 24);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new Size(24, 24);
            this._cancelButton.TabIndex = 11;
            this._cancelButton.UseVisualStyleBackColor = true;

            this._acceptButton.BackgroundImageLayout = ImageLayout.Center;
            this._acceptButton.Dock = DockStyle.Left;
            this._acceptButton.FlatAppearance.BorderSize = 0;
            this._acceptButton.FlatStyle = FlatStyle.Flat;
            this._acceptButton.Location = new Point(84, 0);
            this._acceptButton.MinimumSize = new Size(24, 24);
            this._acceptButton.Name = "_acceptButton";
            this._acceptButton.Size = new Size(24, 24);
            this._acceptButton.TabIndex = 10;
            this._acceptButton.UseVisualStyleBackColor = false;

            this._moreInfoButton.BackgroundImageLayout = ImageLayout.Center;
            this._moreInfoButton.Dock = DockStyle.Left;
            this._moreInfoButton.FlatAppearance.BorderSize = 0;
            this._moreInfoButton.FlatStyle = FlatStyle.Flat;
            this._moreInfoButton.Location = new Point(60, 0);
            this._moreInfoButton.MinimumSize = new Size(24, 24);
            this._moreInfoButton.Name = "_moreInfoButton";
            this._moreInfoButton.Size = new Size(24, 24);
            this._moreInfoButton.TabIndex = 10;
            this._moreInfoButton.UseVisualStyleBackColor = false;

            this._infoLabel.AutoSize = true;
            this._infoLabel.Dock = DockStyle.Left;
            this._infoLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this._infoLabel.Location = new Point(0, 0);
            this._infoLabel.MinimumSize = new Size(0, 25);
            this._infoLabel.Name = "_displayLabel";
            this._infoLabel.Size = new Size(60, 25);
            this._infoLabel.TabIndex = 8;
            this._infoLabel.Text = "_displayLabel";
            this._infoLabel.TextAlign = ContentAlignment.MiddleLeft;

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this._displayPanel);
            this.Name = "DensityToolView";
            this.Size = new Size(433, 51);
            this._displayPanel.ResumeLayout(false);
            this._displayPanel.PerformLayout();

            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #endregion
    }
}
