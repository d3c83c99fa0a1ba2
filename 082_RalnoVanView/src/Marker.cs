/*
 * Holds one frequency marker: its frequency, a display colour, average, maximum and current
 * amplitude, and utilization, all as plain get/set properties with no checks. DisplayName gives
 * each value a short label in a property grid, and Browsable(false) keeps the colour out of it.
 */
using System.ComponentModel;  // for Browsable attribute
using System.Collections;     // for SortedList
using System.Diagnostics;     // for Debug.Assert
using System.Drawing;         // for Color
using System.Globalization;   // for CultureInfo invariant

namespace RalnoVan.View
{
   public class Marker
   {
      /// <summary>
      /// Only frequency and colour are set here; the amplitudes and utilization stay 0 until a
      /// caller assigns them.
      /// </summary>
      public Marker(float freq, Color color)
      {
         Frequency = freq;
         ItsColor = color;
      }

      float frequency;
      [DisplayName("Frequency")]
      public float Frequency
      {
         get { return frequency; }
         set { frequency = value; }
      }

      float averageAmp;
      [DisplayName("Average")]
      public float AverageAmp
      {
         get { return averageAmp; }
         set { averageAmp = value; }
      }

      float maxAmp;
      [DisplayName("Max")]
      public float MaxAmp
      {
         get { return maxAmp; }
         set { maxAmp = value; }
      }

      float currentAmp;
      [DisplayName("Current")]
      public float CurrentAmp
      {
         get { return currentAmp; }
         set { currentAmp = value; }
      }

      float utilization;
      [DisplayName("Utilization")]
      public float Utilization
      {
         get { return utilization; }
         set { utilization = value; }
      }

      /// <summary>
      /// Kept out of property grids, unlike the numeric values.
      /// </summary>
      Color itsColor;
      [Browsable(false)]
      public Color ItsColor
      {
         get { return itsColor; }
         set { itsColor = value; }
      }
   }
}
