/*
 * Keeps the start and end of a genuine-check grace window both in app settings, under two fixed
 * keys, and in matching fields. The constructor stores the day counts before loading both dates,
 * so the comparison run during loading sees the given grace days. SyncStartDate saves a start
 * date; SyncEndDate saves the end date once, after enough whole days have passed.
 */
using System;

using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure;

namespace RalnoVan.LicenseModule.Models
{
    public partial class LicenseGraceInfo
    {
        public static readonly string GRACE_CHECK_START_DATE_KEY = "LicenseGraceInfo_GRACE_CHECK_START_DATE_KEY";
        public static readonly string GRACE_CHECK_END_DATE_KEY = "LicenseGraceInfo_GRACE_CHECK_END_DATE_KEY";
        /// <summary>
        /// new DateTime(1, 1, 1) equals DateTime.MinValue, the default of a DateTime field, so it
        /// also matches a date never assigned.
        /// </summary>
        public static readonly DateTime UNSET_DATE = new DateTime(1, 1, 1);
        private DateTime itsGenuineCheckStart;
        private DateTime itsGenuineCheckEnd;
        private readonly IAppSettingsAccessor config;
        private uint itsGenuineCheckDays;
        private uint itsGenuineGraceDays;
        public uint ItsGenuineCheckDays { get { return itsGenuineCheckDays; } set { itsGenuineCheckDays = value; } }
        public uint ItsGenuineGraceDays { get { return itsGenuineGraceDays; } set { itsGenuineGraceDays = value; } }

        private void LoadLocalDates()//loads the last known dates from storage
        {
            itsGenuineCheckStart = config.ReadDefaultSetting<DateTime>(GRACE_CHECK_START_DATE_KEY);
            itsGenuineCheckEnd = config.ReadDefaultSetting<DateTime>(GRACE_CHECK_END_DATE_KEY);
            DetermineInGraceFlag();
        }
        private void DetermineInGraceFlag()
        {
            // Days truncates, so 7 days 23 hours counts as 7. With the end unset and a start
            // present the span is negative, and the int-to-uint comparison, done in long, never
            // passes, so ItsGenuineCheckDays keeps its value.
            TimeSpan gracePeriod = itsGenuineCheckEnd - itsGenuineCheckStart;
            if (gracePeriod.Days > ItsGenuineGraceDays)
            {
                ItsGenuineCheckDays = (uint)gracePeriod.Days;
            }
        }

        public void SyncStartDate(DateTime today)
        {
            ItsGraceCheckStartDate = today;
            itsGenuineCheckStart = today;
        }
        public bool SyncEndDate()
        {
            // Returns false only when an end date is already stored; otherwise it returns true,
            // whether or not one was written. With 14 grace days and a start 10 days ago nothing
            // is saved; at 14 days the current time is saved.
            if (ItsGraceCheckEndDate != UNSET_DATE) return false;
            DateTime now = DateTime.Now;
            TimeSpan graceSpan = now - itsGenuineCheckStart;
            if (graceSpan.Days >= itsGenuineGraceDays)
            {
                ItsGraceCheckEndDate = DateTime.Now;
                DetermineInGraceFlag();
            }
            return true;
        }
        public LicenseGraceInfo(IAppSettingsAccessor sa, uint genuineCheckDays, uint genuineGraceDays)
        {
            config = sa;
            ItsGenuineCheckDays = genuineCheckDays;
            ItsGenuineGraceDays = genuineGraceDays;
            LogHelper.ItsLogger.Information($"Starting LicenseGraceInfo {genuineCheckDays}, {genuineGraceDays}");
            LoadLocalDates();
        }
        public DateTime ItsGraceCheckStartDate 
        {
            get { return itsGenuineCheckStart; } 
            set { config.WriteDefaultSetting(GRACE_CHECK_START_DATE_KEY, value); itsGenuineCheckStart = value; } 
        }
        public DateTime ItsGraceCheckEndDate 
        {
            get { return itsGenuineCheckEnd; } 
            set { config.WriteDefaultSetting(GRACE_CHECK_END_DATE_KEY, value); itsGenuineCheckEnd = value; } 
        }
    }
}
