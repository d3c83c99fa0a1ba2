using RalnoVan.Enum;

namespace RalnoVan.View
{
    /// <summary>
    /// The oldest view collection's names for the overview (026 ViewCollection and NullView): its density and
    /// waterfall views are the unit's own; an x-axis style switch sets both views' axis style; the unit is real
    /// and, configured from the settings when it is made, has nothing to reconfigure. The parameterless
    /// constructor is the null unit's.
    /// </summary>
    public partial class OverviewUnit
    {
        protected OverviewUnit()
        {
        }

        public DensityView MyDensityView
        {
            get { return ItsDensityView; }
            set { ItsDensityView = value; }
        }

        public WaterfallView MyWaterfallView
        {
            get { return ItsWaterfallView; }
            set { ItsWaterfallView = value; }
        }

        public virtual bool IsNull
        {
            get { return false; }
        }

        public virtual void Reconfigure()
        {
        }

        public virtual void SwitchXAxisStyle(XAxisStylesEnum style)
        {
            ItsDensityView.ItsXAxisStyle = (XAxisStyles)(int)style;
            ItsWaterfallView.ItsXAxisStyle = (XAxisStyles)(int)style;
            ItsDensityView.Invalidate();
            ItsWaterfallView.Invalidate();
        }
    }
}
