/*
 * One watermark line: its text and font size, fixed by the constructor. The density controller's
 * trial snapshots use two of these at sizes 26.5 and 13.
 */
namespace RalnoVan.Controller
{
    public class WatermarkTextDefinition
    {
        #region Fields and Properties

        float _itsFontSize;

        public float ItsFontSize
        {
            get { return _itsFontSize; }
            private set { _itsFontSize = value; }
        }

        string _itsMark;

        public string ItsMark
        {
            get { return _itsMark; }
            private set { _itsMark = value; }
        }
        #endregion


        #region Constructors

        public WatermarkTextDefinition(string m, float f)
        {
            this.ItsMark = m;
            this.ItsFontSize = f;
        }
        #endregion
    }
}
