/*
 * Plots signal strength over a recent time window for a selected radio group as three lines: the
 * group's first member, its co-channel access points and its overlapping access points, each in
 * its own color. The constructor does all the data work. It takes each access point's RSSI history
 * since now minus the span, merges samples that share a timestamp by keeping the strongest, and
 * converts the times to seconds after that threshold. It then builds one LinearDataIllustrator per
 * line. Draw only forwards to those illustrators. When the group is not a RadioGroup or has no
 * members, no lines are built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CoreGraphics;
using RalnoVan.Inssider.Services;
using RalnoVan.Infrastructure.Mac.Helpers;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using RalnoVan.NetworksPresenter.Mac.Services;

namespace RalnoVan.NetworksPresenter.Mac.UI
{
   public class RadioLinesOverTimeIllustrator : Illustrator
   {
      readonly RadioGroup _radioGroup;

      readonly RadioStore _radioStore;
      readonly InssiderColorFactory _colorFactory;
      readonly TimeSpan _timeSpan;

      /// <summary>
      /// Filled once in the constructor, in the order selected group, co-channel, overlapping. Draw
      /// paints them in that order.
      /// </summary>
      readonly List<LinearDataIllustrator> _linearDataIllustratorList = new List<LinearDataIllustrator>();
      DateTime _endTime;

      const int Order = 1;

      public RadioLinesOverTimeIllustrator(INetworkDataGroup selectedGroup, RadioStore radioStore, InssiderColorFactory colorFacory, TimeSpan timeSpan, int drawPriority, IFontDictionaryProvider fontDictionaryProvider)
         : base(drawPriority, fontDictionaryProvider)
      {
         _radioStore = radioStore;
         _colorFactory = colorFacory;
         _timeSpan = timeSpan;
         var now = DateTime.Now;
         // _endTime is now minus the span and is the oldest time charted. History before it is
         // excluded, and x values are seconds after it. With a 5 minute span at 12:10:00, it is
         // 12:05:00.
         _endTime = now - _timeSpan;

         _radioGroup = selectedGroup as RadioGroup;
         // A group of any other type leaves the list empty, so Draw runs only the base drawing.
         if(_radioGroup == null) { return; }
         
         var coApsList = _radioStore.GetRepresentativeCoApsList(_radioGroup);
         var overlappingApList = _radioStore.GetRepresentativeOverlappingApsList(_radioGroup);
         // Only the first member is charted as the group's own line.
         var accessPoint = _radioGroup.ItsMembers.FirstOrDefault();

         // handle null case
         if(accessPoint != null)
         {
            var accessPoints = new List<IAccessPoint> {
               accessPoint
            };

            var coApRssiTimedList = GenerateChartableList(coApsList);
            var overlappingApRssiTimedList = GenerateChartableList(overlappingApList);
            var selectedGroupRssiTimedList = GenerateChartableList(accessPoints);

            var coApColor = _colorFactory.GetCoChannelColor().ToCGColor();
            var overlappingColor = _colorFactory.GetOverlappingColor().ToCGColor();
            var radioColorTimeColor = _colorFactory.GetSelectedGroupColor().ToCGColor();

            // Of the boolean arguments, only the first differs: false for the selected group and
            // true for the co-channel and overlapping lines.
            _linearDataIllustratorList.Add(new LinearDataIllustrator(selectedGroupRssiTimedList, radioColorTimeColor, false, false, false, 1, fontDictionaryProvider));
            _linearDataIllustratorList.Add(new LinearDataIllustrator(coApRssiTimedList, coApColor, true, false, false, 1, fontDictionaryProvider));
            _linearDataIllustratorList.Add(new LinearDataIllustrator(overlappingApRssiTimedList, overlappingColor, true, false, false, 1, fontDictionaryProvider));
         }
      }

      List<KeyValuePair<float, int>> GenerateChartableList(List<IAccessPoint> list)
      {
         // Samples from all the access points are merged and sorted by time, so equal timestamps
         // become adjacent for the loop below.
         var points = list.SelectMany(ApRssiOverTime)
             .OrderBy(e => e.Key);

         var averagedPointsCollection = new List<KeyValuePair<DateTime, int>>();
         // Starts at DateTime.MinValue, so the first sample is treated as new unless it is stamped
         // with that value.
         var lastPoint = new KeyValuePair<DateTime, int>(DateTime.MinValue, 0);
         foreach(var point in points)
         {
            // if we already have a data point for this time, save the one that has
            // the strongest rssi, because you can't plot two lines for one point
            if(point.Key == lastPoint.Key)
            {
               // The kept entry is the last in the list, so it can be swapped in place. For (t,
               // -70) then (t, -60), the -60 replaces the -70, and a following (t, -65) is dropped
               // as weaker.
               if(point.Value > lastPoint.Value)
               {
                  averagedPointsCollection.RemoveAt(averagedPointsCollection.Count - 1);
                  averagedPointsCollection.Add(point);
                  lastPoint = point;
               }
            } else
            {
               averagedPointsCollection.Add(point);
               lastPoint = point;
            }
         }
    
         // Each kept time becomes seconds after _endTime. For example, 12:06:30 with _endTime at
         // 12:05:00 gives 90.
         return averagedPointsCollection.Select(ConvertDateTimeRssiToTimeElapseSeconsRssi).ToList();
      }

      public override void Draw(ICGContext context, DrawingSizeInitializer drawingSizeInitializer)
      {
         base.Draw(context, drawingSizeInitializer);

         foreach(var lineIllistrator in _linearDataIllustratorList)
         {
            lineIllistrator.Draw(context, drawingSizeInitializer);
         }
      }

      IEnumerable<KeyValuePair<DateTime, int>> ApRssiOverTime(IAccessPoint e)
      {
         // Only history since _endTime is returned, which limits every line to the charted window.
         return e.GetRssiHistorySinceTimeThreshold(_endTime);
      }

      KeyValuePair<float, int> ConvertDateTimeRssiToTimeElapseSeconsRssi(KeyValuePair<DateTime, int> e)
      {
         return new KeyValuePair<float, int>((float)e.Key.Subtract(_endTime).TotalSeconds, e.Value);
      }
   }
}
