/*
 * Gives each WiFi data item a display colour picked in turn from the current scheme's access-point
 * palette. A static counter numbers instances across the whole class, and a style provider is
 * fetched once from the IoC kernel and shared by all instances.
 */
using Ninject;

using RalnoVan.Chrome;
using RalnoVan.Diagnostics.IoC;
using Color = RalnoVan.Infrastructure.Drawing.Color;
using RalnoVan.Infrastructure.Windows.UI;

namespace RalnoVan.Controller {
   public class WifiDataDecoration {
      private static int WifiIndex;
      private static StyleProvider ItsStyleProvider;
      private bool isGraphing;
      private Color color;
      private int colorIndex;
      private string vendor;
      public bool IsGraphing {
         get { return isGraphing; }
         set { isGraphing = value; }
      }
      public Color ItsColor {
         get { return color; }
         set { color = value; }
      }
      public int ItsColorIndex {
         get { return colorIndex; }
         private set { colorIndex = value; }
      }
      public string ItsVendor {
         get { return vendor; }
         set { vendor = value; }
      }
      public WifiDataDecoration() {
         IsGraphing = false;
         // The counter is static, so indices keep rising across all instances and are never
         // reused.
         ItsColorIndex = WifiIndex++;
         if (ItsStyleProvider == null) {
            ItsStyleProvider = DependencyInjection.Instance.ItsKernel.Get<StyleProvider>();
         }
         var scheme = ItsStyleProvider.ItsDisplayColorScheme;
         // The index wraps around the palette: with 8 colours, index 9 gets colour 9 % 8 = 1. The
         // colour is read once here, so a later scheme change doesn't recolour existing instances.
         ItsColor = scheme.ItsApColors[ItsColorIndex % scheme.ItsApColors.Count].ToColor().ToDrawingColor();
      }
   }
}
