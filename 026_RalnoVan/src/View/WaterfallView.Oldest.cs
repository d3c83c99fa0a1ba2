using RalnoVan.Controller;

namespace RalnoVan.View
{
    /// <summary>
    /// The oldest view collection's feed members (026 NullView's null waterfall view overrides them): the view is
    /// real; it draws the waterfall its data definition holds, which the waterfall controller's events fill, so
    /// the older reset and update calls find nothing left to do. The parameterless constructor is the null view's.
    /// </summary>
    public partial class WaterfallView
    {
        protected WaterfallView()
        {
        }

        public virtual bool IsNull
        {
            get { return false; }
        }

        public virtual void ResetView(int numLinesInModel)
        {
        }

        public virtual void UpdateView(WaterfallLineCollection spectralLines)
        {
        }
    }
}
