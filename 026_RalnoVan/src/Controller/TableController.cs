/*
 * Base for table views that feed a report as text rows instead of an image. A subclass must call
 * InitializeReportDataDefinition before any other member here, because they all dereference
 * ItsReportData. It should also override SerializeTableAs2DArray, which otherwise yields no rows.
 */
using Ninject;
using System;
using RalnoVan.Model;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.ReportBuilder.Interface;
using RalnoVan.ReportBuilder.Enum;
using RalnoVan.ReportBuilder;


namespace RalnoVan.Controller
{
    public class TableController<T> : NotificationObject, IReportable
    {
        #region Member Variables and Evaluating Properties

        bool _itsShowInAddToReportFlag = false;

        public bool ItsShowInAddToReportFlag
        {
            get { return _itsShowInAddToReportFlag; }
            private set { _itsShowInAddToReportFlag = value; }
        }

        ReportData _reportData;

        public ReportData ItsReportData
        {
            get { return _reportData; }
            protected set { _reportData = value; }
        }

        #endregion

        #region Callisto Reporter Interface

        /// <summary>
        /// Refreshes the timestamp and table contents on the report data and returns null, so the
        /// report gets no picture.
        /// </summary>
        public virtual System.Drawing.Image GetCurrentViewSnapshotForReport(int width, int height)
        {
            // Falls back to time zero when no data window exists, as InitializeReportDataDefinition does.
            ItsReportData.ItsTimestamp = DataWindowProvider.ItsDataWindow != null ? DataWindowProvider.ItsDataWindow.ItsHeadTime.ToLongTimeString() : DateTime.MinValue.ToLongTimeString();
            ItsReportData.ItsTableContents = this.SerializeTableAs2DArray();
            ItsReportData.ItsBaseName = ItsReportData.ItsBaseName;
            ItsReportData.ItsTitle = ItsReportData.ItsTitle;
            return null;
        }

        public virtual string[][] SerializeTableAs2DArray()
        {
            // The default is an empty array, not null.
            return new string[][] { };
        }

        public virtual void UpdateReportDescription(string userDescription)
        {
            ItsReportData.ItsUserDescription = userDescription;
        }

        #endregion

        #region Report Data Initialization

        /// <summary>
        /// A null or empty user description falls back to the default. The ready flag is set only
        /// after the report data is stored.
        /// </summary>
        protected void InitializeReportDataDefinition(string defaultDescription, string userDescription, string baseName)
        {
            /// time zero
            DateTime timeZero = DateTime.MinValue;
            ReportData reportData = new ReportData
            {
                ItsTableContents = new string[][] { },
                ItsReportBlockType = ReportBlockTypeEnum.SummaryDescription,
                ItsDefaultDescription = defaultDescription,
                ItsTimestamp = DataWindowProvider.ItsDataWindow != null ? DataWindowProvider.ItsDataWindow.ItsHeadTime.ToLongTimeString() : timeZero.ToLongTimeString(),
                ItsUserDescription = string.IsNullOrEmpty(userDescription) ? defaultDescription : userDescription,
                ItsBaseName = baseName
            };

            this.ItsReportData = reportData;

            this.ItsShowInAddToReportFlag = true;
        }
        #endregion
    }
}
