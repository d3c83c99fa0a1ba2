/*
 * Draws a network graph for one channel band: horizontal signal gridlines and a Y axis, a channel
 * X axis, and, on top, the access points of the groups set through SetGroupData. Axis illustrators
 * are made once by InitializeIllustrators, which a subclass calls after choosing _channelBand and
 * the Y-axis alignment. SetGroupData stores the provider, colors and a copy of the groups, then
 * asks for a redraw. Each redraw rebuilds the group illustrator for the current group type. It
 * then draws the axes by priority and the groups last, sized from the view bounds and the margins.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using AppKit;
using CoreGraphics;
using Foundation;

using RalnoVan.Inssider.Drawing;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.NetworksPresenter.Mac.Services;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.NetworksPresenter.Mac.UI {
   public class BottomNetworkView : BaseGraphView {

      //--Constants--
      private const int Y_AXIS_DRAW_PRIORITY = 2;
      private const int X_AXIS_DRAW_PRIORITY = 3;
      private const int GROUPS_DRAW_PRIORITY = 4;

      //--Properties--
      public NetworkGraphYAxisAlignmentEnum ItsNetworkGraphYAxisAlignment {
         get {
            return _networkGraphYAxisAlignment;
         }
         // Each alignment puts the wider 35-point margin on the side the axis is aligned to and 10
         // points on the other side; BuildDrawingSizeInitializer reads these margins on every
         // draw, so a change shows on the next redraw.
         set {
            _networkGraphYAxisAlignment = value;
            if (_networkGraphYAxisAlignment == NetworkGraphYAxisAlignmentEnum.Left) {
               _leftMargin = 35;
               _rightMargin = 10;
            }
            else {
               _leftMargin = 10;
               _rightMargin = 35;
            }
         }
      }

      //--Members--
      private NetworkDrawingSizeInitializer _networkDrawingSizeInitializer;
      private NetworkGraphYAxisAlignmentEnum _networkGraphYAxisAlignment;
      protected ChannelBand _channelBand;

      private List<INetworkDataGroup> _groups;
      private INetworkDataProvider _networkDataProvider;
      private IGroupColorProvider _groupColorProvider;
      private List<Illustrator> _illustrators;
      private Illustrator _groupIllustrator;

      //--Constructors--
      public BottomNetworkView(IntPtr handle) : base(handle) {
         InitializeVariables();
      }

      [Export("initWithCoder:")]
      public BottomNetworkView(NSCoder coder) : base(coder) {
         InitializeVariables();
      }

      //--Methods--
      private void InitializeVariables() {
      }

      /// <summary>
      /// Reads _channelBand, so the band must be set before this is called; until it runs,
      /// _illustrators is null and AddIllustrator would throw.
      /// </summary>
      protected void InitializeIllustrators() {
         _networkDrawingSizeInitializer = new NetworkDrawingSizeInitializer();

         _illustrators = new List<Illustrator>();

         // Horizontal gridlines every 10 units from -90 to -30.
         List<int> gridlineSignalValues = new List<int> { -90, -80, -70, -60, -50, -40, -30 };

         _illustrators.Add(new YAxisIllustrator(_channelBand, Y_AXIS_DRAW_PRIORITY, FontDictionaryProvider.FontDictionaryProviderInstance(), gridlineSignalValues));
         _illustrators.Add(new XAxisIllustrator(_channelBand, X_AXIS_DRAW_PRIORITY, FontDictionaryProvider.FontDictionaryProviderInstance()));
      }

      public void SetGroupData(INetworkDataProvider networkDataProvider, IGroupColorProvider colorProvider, List<INetworkDataGroup> groups) {
         _networkDataProvider = networkDataProvider;
         _groupColorProvider = colorProvider;

         // Copies the list, so later changes to the caller's list don't alter what is drawn; a
         // null list throws here.
         _groups = new List<INetworkDataGroup>(groups);

         // Only marks the view dirty; the group illustrator is rebuilt on the next Illustrate.
         NeedsDisplay = true;
      }

      public void InitializeGroupIllustrators() {
         // Rebuilt on every draw from the provider's current group type. With no provider, an
         // empty group list or any other group type, no group layer is drawn. _groups is only read
         // after the provider check, so it may still be null when no data has been set.
         if (_networkDataProvider != null && _networkDataProvider.ItsSelectedGroupType == GroupType.Radio && _groups.Count > 0) {
            _groupIllustrator = new RadioGroupIllustrator(_channelBand, GROUPS_DRAW_PRIORITY, _groups, _groupColorProvider, _networkDataProvider, FontDictionaryProvider.FontDictionaryProviderInstance());
         }
         else if (_networkDataProvider != null && _networkDataProvider.ItsSelectedGroupType == GroupType.Essid && _groups.Count > 0) {
            _groupIllustrator = new EssidGroupIllustrator(_channelBand, GROUPS_DRAW_PRIORITY, _groups, _groupColorProvider, _networkDataProvider, FontDictionaryProvider.FontDictionaryProviderInstance());
         }
         else {
            _groupIllustrator = null;
         }
      }

      public void AddIllustrator(Illustrator illustrator) {
         _illustrators.Add(illustrator);
      }

      public override void DrawRect(CGRect dirtyRect) {
         Illustrate(dirtyRect);
      }

      public void Illustrate(CGRect dirtyRect) {
         InitializeGroupIllustrators();

         // The builder fills the dirty rectangle with the background color before any illustrator
         // draws.
         ICGContext cgContext = BuildCGContext(dirtyRect);
         DrawingSizeInitializer drawingSizeInitializer = BuildDrawingSizeInitializer();

         foreach (var illustrator in _illustrators.OrderBy(e => e.ItsDrawPriority)) {
            illustrator.Draw(cgContext, drawingSizeInitializer);
         }

         // Group shapes are drawn after every axis illustrator, so they lie on top of the
         // gridlines.
         if (_groupIllustrator != null) {
            _groupIllustrator.Draw(cgContext, drawingSizeInitializer);
         }
      }

      private ICGContext BuildCGContext(CGRect rect) {
         CGContextBuilder cgContextBuilder = new CGContextBuilder(new CGContextWrapper(NSGraphicsContext.CurrentContext.GraphicsPort));

         return cgContextBuilder
             .AddFontDictionaryProvider(FontDictionaryProvider.FontDictionaryProviderInstance())
             .AddBackGroundColor(_backgroundColor)
             .AddRectangleToFill(rect)
             .Build();
      }

      private DrawingSizeInitializer BuildDrawingSizeInitializer() {
         // Order is left, top, right, bottom; sizes come from the whole Bounds, not the dirty
         // rectangle, so a partial redraw keeps the same scale.
         float[] margins = { _leftMargin, _topMargin, _rightMargin, _bottomMargin };

         NetworkDrawingSizeInitializerBuilder drawingSizeInitializerBuilder = new NetworkDrawingSizeInitializerBuilder();

         return drawingSizeInitializerBuilder
             .AddBounds(Bounds)
             .AddMargins(margins)
             .AddChannelBand(_channelBand)
             .AddYAxisAlignment(_networkGraphYAxisAlignment)
             .Build();
      }
   }
}
