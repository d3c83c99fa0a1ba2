/*
 * Backs the usage-stats opt-in prompt. The Agree and Disagree commands push the answer to
 * OptInStateSynchronizer, bump a persisted run counter, then raise OptInAcknowledgedEvent. Learn
 * More opens a URL looked up by resource key. ItsShowOptInFlag decides from the counter and the
 * current opt-in flag whether the prompt should appear.
 */
using System;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Mac.Helpers;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider.Services;
using System.ComponentModel.Composition;
using System.Windows.Input;

namespace RalnoVan.Inssider.Mac.ViewModels
{
    [Export]
    public class OptInViewModel : NotificationObject
    {
        internal readonly OptInStateSynchronizer OptInSynchronizer;
        private readonly IAppSettingsAccessor ItsAppSettingsAccessor;
        /// <summary>
        /// The run counter is stored in default settings under this key, and MaximumRunCount caps
        /// how far it grows.
        /// </summary>
        private const string RunCountKey = "runCount";
        private const int MaximumRunCount = 2;

        public event EventHandler OptInAcknowledgedEvent;

        #region Commands

        public ICommand ItsAgreeCommand
        {
            get { return itsAgreeCommand; }
            private set { itsAgreeCommand = value; }
        }

        public ICommand ItsLearnMoreCommand
        {
            get { return itsLearnMoreCommand; }
            private set { itsLearnMoreCommand = value; }
        }

        public ICommand ItsDisagreeCommand
        {
            get { return itsDisagreeCommand; }
            private set { itsDisagreeCommand = value; }
        }
        #endregion

        /// <summary>
        /// MEF supplies both dependencies, and the commands are created here so they exist before
        /// any view binds to them.
        /// </summary>
        [ImportingConstructor]
        public OptInViewModel(OptInStateSynchronizer optInStateSynchronizer, IAppSettingsAccessor settingsAccessor)
        {
            ItsAppSettingsAccessor = settingsAccessor;
            OptInSynchronizer = optInStateSynchronizer;

            SetCommands();
        }

        private void SetCommands()
        {
            ItsAgreeCommand = new DelegateCommand<object>(OnAgree);
            ItsDisagreeCommand = new DelegateCommand<object>(OnDisagree);
            ItsLearnMoreCommand = new DelegateCommand<object>(OnLearnMore);
        }

        private static void OnLearnMore(object sender)
        {
            (StringExtensions.StringForResourceKey("OptInLearnMoreUrl")).Browse();
        }

        /// <summary>
        /// The counter is updated before the event is raised, so listeners already see the new
        /// count.
        /// </summary>
        internal void OnOptInAnswered()
        {
            UpdateRunCount();
            OnOptInAcknowledged();
        }

        /// <summary>
        /// Increments only while the stored value is at most 2. For example, 0 becomes 1, 2 becomes
        /// 3, and 3 is left as is, so the counter stops at 3.
        /// </summary>
        public void UpdateRunCount()
        {
            var runCount = ItsAppSettingsAccessor.ReadDefaultSetting<int>(RunCountKey);
            if (runCount > MaximumRunCount)
                return;

            ItsAppSettingsAccessor.WriteDefaultSetting(RunCountKey, ++runCount);
        }

        private void OnAgree(object sender)
        {
            OptInSynchronizer.Sync(true);
            OnOptInAnswered();
        }

        private void OnDisagree(object sender)
        {
            OptInSynchronizer.Sync(false);
            OnOptInAnswered();
        }

        private void OnOptInAcknowledged()
        {
            var handler = OptInAcknowledgedEvent;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// True only when the stored count is exactly 2 and the user has not opted in. Counts of 0,
        /// 1 or 3 return false, as does an opt-in flag that is already set.
        /// </summary>
        public bool ItsShowOptInFlag
        {
            get
            {
                var runCount = ItsAppSettingsAccessor.ReadDefaultSetting<int>(RunCountKey);
                if (runCount > MaximumRunCount)
                    return false;

                if (runCount < MaximumRunCount)
                    return false;

                if (OptInSynchronizer.ItsOptInFlag)
                    return false;

                return true;
            }
        }

        private System.Windows.Input.ICommand itsAgreeCommand;
        private System.Windows.Input.ICommand itsLearnMoreCommand;
        private System.Windows.Input.ICommand itsDisagreeCommand;
    }
}
