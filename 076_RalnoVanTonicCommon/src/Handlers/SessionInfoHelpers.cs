using RalnoVan.Tonic.Common.Interfaces;

namespace RalnoVan.Tonic.Common.Handlers
{
    /// <summary>
    /// The open recording's sweep session of one band (null when the recording has none).
    /// </summary>
    public static class SessionInfoHelpers
    {
        public static ISessionInfo Get24GSessionInfo(IWsxDataModel dataModel)
        {
            return dataModel?.ItsTwoFourGHzSessionInfo;
        }

        public static ISessionInfo Get5GSessionInfo(IWsxDataModel dataModel)
        {
            return dataModel?.ItsFiveGHzSessionInfo;
        }
    }
}
