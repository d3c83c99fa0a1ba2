/*
 * A split-view delegate configured through three boolean flags for hiding the divider and for
 * collapsing; each flag starts false until set.
 */
using AppKit;

namespace RalnoVan.Infrastructure.Mac.UI
{
   public class CustomSplitterDelegate : NSSplitViewDelegate
   {
      #region Properties

      public bool ItsHideDividerFlag { get; set; }
      public bool ItsCollapseForDoubleClickFlag { get; set; }
      public bool ItsCanCollapseFlag { get; set; }

      #endregion

      #region Members

      private bool _itsHideDividerFlag;
      private bool _itsCollapseForDoubleClickFlag;
      private bool _itsCanCollapseFlag;

      #endregion
   }
}
