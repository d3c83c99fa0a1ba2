/*
 * Paints a grid cell whose value is an int[] of readings, showing the newest reading as text plus
 * a small coloured line graph of all readings. The graph runs from right to left, with the newest
 * reading next to a right-hand gap of kSparkLineWidth pixels. Each reading gets one horizontal
 * segment whose height and colour follow its value. Header rows go to the base painting unchanged,
 * and data cells whose value is not an int[] are painted empty.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RalnoVan.View
{
    public class SparkLineCell : DataGridViewTextBoxCell
    {
        #region Graph Variables
        private const int kMaxDbm = -65;

        private const int kBorderWidth = 4;

        /// <summary>
        /// Works out to -80, the same value Paint uses as its lower colour threshold.
        /// </summary>
        private const int kMinDbm = kMaxDbm - 15;

        private const int kSparkLineWidth = 28;
        #endregion

        public SparkLineCell() { }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            if (rowIndex >= 0)
            {
                var sparkLinePoints = value as int[];
                if (null != sparkLinePoints)
                {
                    bool isDuovision = DataGridView.Columns.Contains(a.c.ag(4478));

                    // The newest (last) reading is passed as both value and text, so the cell
                    // shows it over the usual background. With an empty array neither the text nor
                    // any segment is drawn.
                    if (sparkLinePoints.Length > 0)
                        base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState,
                                   sparkLinePoints[sparkLinePoints.Length - 1],
                                   sparkLinePoints[sparkLinePoints.Length - 1].ToString(),
                                   errorText, cellStyle, advancedBorderStyle,
                                   DataGridViewPaintParts.All);

                    using (var myPen = new Pen(Color.Red))
                    {
                        float lastX = cellBounds.X + cellBounds.Width - kSparkLineWidth;
                        // Width shared by the readings after removing the border and the
                        // right-hand gap. Example: width 100 with 10 readings gives (100 - 4 - 28)
                        // / 10 = 6.8 pixels each.
                        float pixPerPoint = (cellBounds.Width - kBorderWidth - kSparkLineWidth) / (float)sparkLinePoints.Length;

                        #region DrawSparkLinePoints
                        for (int pointIndex = sparkLinePoints.Length - 1; pointIndex >= 0; pointIndex--)
                        {
                            float x1 = cellBounds.X + cellBounds.Width - kSparkLineWidth - ((sparkLinePoints.Length - pointIndex) * pixPerPoint);
                            // Maps -25 to the top edge and -100 to the bottom, spreading the
                            // height over 75 units. Example: height 30 and reading -65 give 40 ×
                            // 0.4 = 16 pixels down. Values outside that span are clamped inside
                            // the cell below.
                            float y1 = cellBounds.Y + ((-25f - sparkLinePoints[pointIndex]) * (cellBounds.Height / 75f));

                            if (y1 < cellBounds.Y)
                                y1 = cellBounds.Y;
                            if (y1 > (cellBounds.Y + cellBounds.Height - 1))
                                y1 = cellBounds.Y + cellBounds.Height - 1;

                            // Readings at or below -80 and at or above kMaxDbm take opposite
                            // colours, swapped when the grid contains the column named by
                            // a.c.ag(4478). Readings in between are yellow.
                            if (sparkLinePoints[pointIndex] <= -80)
                                myPen.Color = isDuovision ? Color.OrangeRed : Color.Lime;
                            else if (sparkLinePoints[pointIndex] >= kMaxDbm)
                                myPen.Color = isDuovision ? Color.Lime : Color.OrangeRed;
                            else
                                myPen.Color = Color.Yellow;

                            graphics.DrawLine(myPen, lastX, y1, x1, y1);

                            // The newest segment is drawn a second time in white over its coloured
                            // stroke.
                            if (pointIndex == (sparkLinePoints.Length - 1))
                            {
                                myPen.Color = Color.White;
                                graphics.DrawLine(myPen, lastX, y1, x1, y1);
                            }

                            // Each segment runs from the previous point's x to this one's, so
                            // segments join end to end.
                            lastX = x1;
                        }
                        #endregion
                    }
                    return;
                }
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, null, null, errorText, cellStyle, advancedBorderStyle, DataGridViewPaintParts.All);
                return;
            }
            // If none of the above, call the base
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
        }
    }
}
