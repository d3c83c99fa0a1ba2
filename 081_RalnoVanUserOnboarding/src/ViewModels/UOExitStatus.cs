namespace RalnoVan.UserOnboarding.ViewModels
{
    /// <summary>
    /// this class determines what actions are taken at the UserOnboarding Window's closing event
    /// </summary>
    public enum UOExitStatus
    {
        /// <summary>
        /// command the dialog to close now and ignore the rest of the class 
        /// </summary>
        Forced,

        /// <summary>
        /// the user has skipped this dialog so not dismiss it
        /// </summary>
        AskNextTime,

        /// <summary>
        /// the user has dimissed it so it should not show in this first launch scenario
        /// </summary>
        Continue
    }
}
