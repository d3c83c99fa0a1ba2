/*
 * Supplies row background and grid colors for table rows. Selected rows get the selected color,
 * and other rows alternate between even and odd colors. Two lazily created shared instances, one
 * for group tables and one for member tables, differ only in their selected color and take every
 * other color from the color factories. Only evenColor is required by the constructor.
 */
using AppKit;

using CoreGraphics;

using RalnoVan.Infrastructure.Mac.Helpers;
using RalnoVan.Infrastructure.Mac.Interfaces;
using RalnoVan.Infrastructure.Mac.UI;
using RalnoVan.Inssider.Services;

using RowColor = RalnoVan.Infrastructure.Mac.UI.RowColor;

namespace RalnoVan.NetworksPresenter.Mac.Services
{
    public class RowColorProvider : IRowColorProvider
    {
        /// <summary>
        /// Caches the static instances, which are created on first access and then reused.
        /// </summary>
        private static RowColorProvider groupRowColorProvider;
        private static RowColorProvider memberRowColorProvider;

        private NSColor _itsEvenColor;
        private NSColor _itsOddColor;
        private NSColor _itsSelectedCellColor;
        private NSColor _itsDefaultTextColor;
        private NSColor _itsHorizontalGridColor;

        public NSColor ItsEvenColor
        {
            get { return _itsEvenColor; }
            private set { _itsEvenColor = value; }
        }

        public NSColor ItsOddColor
        {
            get { return _itsOddColor; }
            private set { _itsOddColor = value; }
        }

        public NSColor ItsSelectedCellColor
        {
            get { return _itsSelectedCellColor; }
            private set { _itsSelectedCellColor = value; }
        }

        public NSColor ItsDefaultTextColor
        {
            get { return _itsDefaultTextColor; }
            private set { _itsDefaultTextColor = value; }
        }

        public NSColor ItsHorizontalGridColor
        {
            get { return _itsHorizontalGridColor; }
            private set { _itsHorizontalGridColor = value; }
        }

        /// <summary>
        /// Odd and selected colors default to evenColor, and the grid color defaults to the
        /// palette's table grid color.
        /// </summary>
        public RowColorProvider(NSColor evenColor, NSColor oddColor = null, NSColor selectedCellColor = null, NSColor horizontalGridColor = null)
        {
            ItsEvenColor = evenColor;
            ItsOddColor = oddColor;
            ItsSelectedCellColor = selectedCellColor;
            ItsHorizontalGridColor = horizontalGridColor;
            if (ItsOddColor == null)
            {
                ItsOddColor = ItsEvenColor;
            }
            if (ItsSelectedCellColor == null)
            {
                ItsSelectedCellColor = ItsEvenColor;
            }
            if (horizontalGridColor == null)
            {
                ItsHorizontalGridColor = MacssiderColorFactory.TableHorizontalGridColor.ToNSColor();
            }
            // Always taken from the palette, since no parameter overrides it.
            ItsDefaultTextColor = MacssiderColorFactory.DefaultTextColor.ToNSColor();
        }

        /// <summary>
        /// Selection wins over row parity. For example, unselected index 3 gives the odd color and
        /// index 4 the even color. A negative index such as -1 has remainder -1 in C#, so it also
        /// gets the odd color.
        /// </summary>
        public RowColor GetColorForRowIndex(int index, bool isSelected)
        {
            NSColor backgroundColor;
            if (isSelected)
            {
                backgroundColor = ItsSelectedCellColor;
            }
            else
            {
                backgroundColor = (index % 2 == 0) ? ItsEvenColor : ItsOddColor;
            }
            // Every row gets the same grid color.
            return new RowColor(backgroundColor, ItsHorizontalGridColor);
        }

        public static RowColorProvider GroupTableRowColorProviderInstance
        {
            get
            {
                if (groupRowColorProvider == null)
                {
                    NSColor evenColor = MacssiderColorFactory.EvenRowColor.ToNSColor();
                    NSColor oddColor = MacssiderColorFactory.OddRowColor.ToNSColor();
                    NSColor selectedCellColor = InssiderColorFactory.SelectedGroupColor.ToNSColor();
                    // No grid color is passed, so the palette's table grid color is used.
                    groupRowColorProvider = new RowColorProvider(evenColor, oddColor, selectedCellColor);
                }
                return groupRowColorProvider;
            }
        }

        public static RowColorProvider MemberTableRowColorProviderInstance
        {
            get
            {
                if (memberRowColorProvider == null)
                {
                    NSColor evenColor = MacssiderColorFactory.EvenRowColor.ToNSColor();
                    NSColor oddColor = MacssiderColorFactory.OddRowColor.ToNSColor();
                    NSColor selectedCellColor = InssiderColorFactory.SelectedMemberColor.ToNSColor();
                    memberRowColorProvider = new RowColorProvider(evenColor, oddColor, selectedCellColor);
                }
                return memberRowColorProvider;
            }
        }
    }
}
