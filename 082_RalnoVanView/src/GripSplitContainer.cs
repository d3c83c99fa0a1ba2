using System;
using System.Windows.Forms;
using System.Drawing;
using RalnoVan.Settings;

namespace RalnoVan.View
{
   /// <summary>
   /// This is a customcontrol derived from split container which inherits the 
   /// funcationality of split container and I added custom looking grip to the 
   /// splitter.
   /// </summary>
   public partial class GripSplitContainer : SplitContainer
   {
      /// <summary>
      /// Initializes a new instance of the System.Windows.Forms.SplitContainer class.
      /// </summary>
      public GripSplitContainer()
      {
      }

      #region Overriden Properities
      /// <summary>
      /// Overidden funcation and is always returns false.  This way we can draw grip 
      /// in blue color regardless of anchor has the focus.
      /// </summary>
      public override bool Focused
      {
         // Always false, even while the splitter holds focus. SplitContainer draws a focus cue on
         // the splitter when focused, so this keeps that cue from covering the custom grip.
         get
         {
            return false;
         }
      }
      #endregion

      #region Overriden Protected Methods

      /// <summary>
      /// Raises the Paint event.
      /// </summary>
      /// <param name="e"></param>
      protected override void OnPaint(PaintEventArgs e)
      {
         // The base paint runs first so the grip is drawn over the splitter background rather than
         // under it.
         base.OnPaint(e);

         //
         // Horizontal offset that centers the grip image on the splitter
         //
         int offset = (SplitterRectangle.Width - Resources.LongGripOff.Width) / 2;
         // Draw the grip image at the top of the splitter.
         e.Graphics.DrawImageUnscaled(Resources.LongGripOff, offset, SplitterRectangle.Top);
      }

      /// <summary>
      /// Raises the SizeChanged event.
      /// </summary>
      /// <param name="e"></param>
      protected override void OnSizeChanged(EventArgs e)
      {
         //
         // Base class implementation
         //
         base.OnSizeChanged(e);

         //
         // Force the control to repaint
         //
         this.Invalidate();
      }
      #endregion

   }
}
