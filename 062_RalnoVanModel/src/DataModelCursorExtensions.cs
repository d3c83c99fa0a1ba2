using System;
using RalnoVan.Model.Interface;

namespace RalnoVan.Model
{
    /// <summary>
    /// Where playback of a model stands, so that it can stop and later resume from the same point.
    /// </summary>
    public static class DataModelCursorExtensions
    {
        /// <summary>
        /// True while the model's active session is being recorded from a device.
        /// </summary>
        public static bool IsLive(this IDataModel dataModel)
        {
            ISessionInfo session = dataModel.ItsActiveSession;
            return session != null && session.ItsLiveFlag;
        }

        /// <summary>
        /// The head of the window the player moves; before any window is set, the start of the model's
        /// data.
        /// </summary>
        public static DateTime GetCursorPositionTime(this IDataModel dataModel)
        {
            IDataWindow dataWindow = DataWindowProvider.ItsDataWindow;
            if (dataWindow != null && dataWindow.ItsHeadTime != DateTime.MinValue)
            {
                return dataWindow.ItsHeadTime;
            }

            return dataModel.GetUnifiedTailTime();
        }
    }
}
