/*
 * Draws signal over time for the currently selected group on a black background. SetData stores
 * the provider, radio store, colors, time span and selected member, then asks for a redraw.
 * DrawRect builds new illustrators on each pass: a Y axis with gridlines from -90 to -30, an X
 * axis spanning _timeSpan, and then one line illustrator. That last one is chosen by group type:
 * radio groups use the selected view model's current group with the radio store, and ESSID groups
 * use the selected group and member. With no provider or no selected group, nothing is drawn.
 */
using System;
using System.Collections.Generic;

using AppKit;
using CoreGraphics;
using Foundation;

using RalnoVan.Inssider.Drawing;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Models;
using RalnoVan.Inssider.Services;

using RalnoVan.NetworksPresenter.Mac.Services;

using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using RalnoVan.WiFi.Services;

namespace RalnoVan.NetworksPresenter.Mac.UI {
   [Register("DataOverTimeView")]
   public class DataOverTimeView : BaseGraphView {
      //--Constants--
      private const int Y_AXIS_DRAW_PRIORITY = 2;
      /// <summary>
      /// These priorities are only handed to the illustrators; DrawRect draws by its own call
      /// order, Y axis, X axis, then lines.
      /// </summary>
      private const int X_AXIS_DRAW_PRIORITY = 1;
      private const int LINES_DRAW_PRIORITY = 3;

      //--Members--
      private NetworkDrawingSizeInitializer _networkDrawingSizeInitializer;
      private NetworkDataProvider _networkDataProvider;
      private RadioStore _radioStore;
      private InssiderColorFactory _colorFactory;
      private AccessPointColorProvider _apColorProvider;
      private TimeSpan _timeSpan;
      private IAccessPoint _selectedMemberAP;

      //--Constructors--
      public DataOverTimeView(IntPtr handle) : base(handle) {
         InitializeVariables();
      }

      [Export("initWithCoder:")]
      public DataOverTimeView(NSCoder coder) : base(coder) {
         InitializeVariables();
      }

      //--Methods--
      private void InitializeVariables() {
         // Fixed margins, 35 on the left for the Y-axis labels' side and 25 at the bottom; unlike
         // BottomNetworkView there is no alignment setting here.
         _rightMargin = 10f;
         _leftMargin = 35f;
         _topMargin = 10f;
         _bottomMargin = 25f;

         // Components 0, 0, 0 give black.
         _backgroundColor = new CGColor(0, 0, 0);
      }

      public override void AwakeFromNib() {
         base.AwakeFromNib();

         _networkDrawingSizeInitializer = new NetworkDrawingSizeInitializer();
      }

      public void SetData(NetworkDataProvider provider, RadioStore radioStore, InssiderColorFactory colorFactory, AccessPointColorProvider apColorProvider, TimeSpan timeSpan, IAccessPoint selectedMemberAp) {
         _networkDataProvider = provider;
         _radioStore = radioStore;
         _colorFactory = colorFactory;
         _apColorProvider = apColorProvider;
         _timeSpan = timeSpan;
         _selectedMemberAP = selectedMemberAp;

         // Marks the view for redraw, then runs any pending layout now, so Bounds is current when
         // DrawRect sizes the graph.
         NeedsDisplay = true;
         LayoutSubtreeIfNeeded();
      }

      public override void DrawRect(CGRect dirtyRect) {
         // Returns before the background is filled, so the view shows nothing until a group is
         // selected.
         if (_networkDataProvider == null || _networkDataProvider.ItsSelectedGroup == null) {
            return;
         }

         ICGContext cgContext = BuildCGContext(dirtyRect);
         DrawingSizeInitializer drawingSizeInitializer = BuildDrawingSizeInitializer();

         List<int> gridlineSignalValues = new List<int> { -90, -80, -70, -60, -50, -40, -30 };
         // ChannelBand.All is passed because this Y axis is not tied to any band.
         YAxisIllustrator yAxisIllustrator = new YAxisIllustrator(ChannelBand.All, Y_AXIS_DRAW_PRIORITY, FontDictionaryProvider.FontDictionaryProviderInstance(), gridlineSignalValues);
         yAxisIllustrator.Draw(cgContext, drawingSizeInitializer);

         XAxisOverTimeIllustrator xAxisIllustrator = new XAxisOverTimeIllustrator(_timeSpan, X_AXIS_DRAW_PRIORITY, FontDictionaryProvider.FontDictionaryProviderInstance());
         xAxisIllustrator.Draw(cgContext, drawingSizeInitializer);

         // Any group type other than Radio or Essid gets axes but no lines.
         if (_networkDataProvider != null && _networkDataProvider.ItsSelectedGroupType == GroupType.Radio) {
            RadioLinesOverTimeIllustrator radioLineIllustrator = new RadioLinesOverTimeIllustrator(_networkDataProvider.ItsSelectedGroupViewModel.ItsCurrentGroup, _radioStore, _colorFactory, _timeSpan, LINES_DRAW_PRIORITY, FontDictionaryProvider.FontDictionaryProviderInstance());
            radioLineIllustrator.Draw(cgContext, drawingSizeInitializer);
         }
         else if (_networkDataProvider != null && _networkDataProvider.ItsSelectedGroupType == GroupType.Essid) {
            // Besides the group, the selected member is passed in, so the ESSID lines can single
            // it out.
            EssidLinesOverTimeIllustrator essidLineIllustrator = new EssidLinesOverTimeIllustrator(_networkDataProvider.ItsSelectedGroup, _apColorProvider, _timeSpan, _selectedMemberAP, LINES_DRAW_PRIORITY, FontDictionaryProvider.FontDictionaryProviderInstance());
            essidLineIllustrator.Draw(cgContext, drawingSizeInitializer);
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
         // Same left, top, right, bottom order as BottomNetworkView, but the builder is given the
         // time span instead of a channel band.
         float[] margins = { _leftMargin, _topMargin, _rightMargin, _bottomMargin };

         OverTimeDrawingSizeInitializerBuilder drawingSizeInitializerBuilder = new OverTimeDrawingSizeInitializerBuilder();

         return drawingSizeInitializerBuilder
             .AddBounds(Bounds)
             .AddMargins(margins)
             .AddTimeSpan(_timeSpan)
             .Build();
      }

      private void buildUI() {
      }
   }
}
