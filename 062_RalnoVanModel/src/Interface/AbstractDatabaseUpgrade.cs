/*
 * Base for data store upgrades, with abstract hooks that subclasses fill in to read the stored
 * version, set a new one and run the upgrade. Progress text goes to listeners on the public
 * DataStoreStateChangeEvent through ReportStatus. AlreadyCompleted compares the stored version
 * with a target, dotted part by part, so a subclass can tell whether a step is already done.
 */
using RalnoVan.Diagnostics;
using RalnoVan.Model.Events;
using System;
namespace RalnoVan.Model.Interface
{
    public abstract class AbstractDatabaseUpgrade
    {
        public RegisteredEventHandler<DataStoreStateEventArgs> DataStoreStateChangeEvent = new RegisteredEventHandler<DataStoreStateEventArgs>();
        public abstract void UpdateVersion(string newVersion);
        public abstract void Upgrade();
        protected abstract string GetDataStoreVersion();
        /// <summary>
        /// Tells the listeners what step the upgrade has reached.
        /// </summary>
        protected void ReportStatus(string status)
        {
            // Every report is tagged Upgrading and InProgress; only the status text varies.
            DataStoreStateChangeEvent.Invoke(this, new DataStoreStateEventArgs(status, DataStoreStateEventArgs.DataStoreActivity.Upgrading, DataStoreStateEventArgs.DataStoreActivityState.InProgress));
        }
        public virtual void AttemptRecovery()
        {
            // Subclasses must override this to support recovery.
            throw new NotSupportedException("This database upgrade object does not support recover.");
        }
        protected bool AlreadyCompleted(string target)
        {
            string[] targetVersion = target.Split('.');
            string[] currentVersion = GetDataStoreVersion().Split('.');


            bool match = true;
            // Only the shared leading parts are compared; Convert.ToInt32 throws FormatException
            // on a non-numeric part.
            int len = targetVersion.Length > currentVersion.Length ? currentVersion.Length : targetVersion.Length;

            for (int ver = 0; ver < len; )
            {
                int currentPart = Convert.ToInt32(currentVersion[ver]);
                int targetPart = Convert.ToInt32(targetVersion[ver]);
                if (currentPart < targetPart)
                {
                    match = false;
                    break;
                }
                // A higher current part ends the loop with match still true, e.g. current "2.3"
                // against target "2.1".
                if (currentPart > targetPart)
                    break;
                ver += 1;
            }
            // Differing part counts always give false, e.g. current "2.1.0" against target "2.1".
            match = (targetVersion.Length == currentVersion.Length) && match;
            return match;
        }
    }
}
