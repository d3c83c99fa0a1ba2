using RalnoVan.WiFi.Enums;
using RalnoVan.Inssider.Enums;

namespace RalnoVan.Inssider.Models
{
    //This class is intended to provide an abstraction around a
    //GroupType selection so that listeners can get a "set-triggered" event
    //rather than constantly comparing previous and new GroupTypes
    public class GroupTypeSelectionInfo
    {
        #region Ivars

        private RalnoVan.WiFi.Enums.GroupType _itsGroupType;

        private GroupTypeSelectionSourceType _itsSelectionSourceType;

        #endregion

        public GroupTypeSelectionInfo(GroupType groupType, GroupTypeSelectionSourceType selectionSourceType)
        {
            ItsGroupType = groupType;
            ItsSelectionSourceType = selectionSourceType;
        }

        /// <summary>
        /// Both properties have private setters, so a selection and its source cannot be changed
        /// after construction from outside the class.
        /// </summary>
        public GroupType ItsGroupType
        {
            get; private set;
        }

        public GroupTypeSelectionSourceType ItsSelectionSourceType
        {
            get; private set;
        }
    }
}
