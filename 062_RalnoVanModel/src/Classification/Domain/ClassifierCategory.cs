/*
 * Names a classifier category, whose id can be set only inside this assembly.
 */
namespace RalnoVan.Model.Classification.Domain
{
    public class ClassifierCategory
    {
        #region Properties
        public int? ItsId { get; private set; }
        public string ItsName { get; set; }
        public bool ItsUserVisibleFlag { get; set; }
        #endregion Properties

        #region Constructors
        #endregion Constructors
        
        #region Public
        #endregion Public

        #region Private

        internal ClassifierCategory(int id)
        {
            ItsId = id;
        }
        #endregion Private
    }
}
