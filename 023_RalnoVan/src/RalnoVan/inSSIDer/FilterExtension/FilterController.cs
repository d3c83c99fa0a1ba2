using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Linq;
using FilterExtension.View;
using FilterFramework;
using RalnoVan.Diagnostics;
using RalnoVan.inSSIDer.Common.Extensions;
using RalnoVan.inSSIDer.Common.Network;
using RalnoVan.inSSIDer.View.Widgets;

namespace FilterExtension
{
    /// <summary>
    /// The filter extension: keeps the filters the user makes in its FiltersView, lets through the
    /// access points that meet every enabled filter, and saves and loads filter files (*.insf).
    /// </summary>
    [Export(typeof(IExtension))]
    [Export(typeof(INetworkDataConsumerExtension))]
    [ExportMetadata("Name", "Filters")]
    [ExportMetadata("Version", "1.0")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class FilterController : IExtension, INetworkDataConsumerExtension, IDisposable
    {
        private readonly object _lock = new object();
        private readonly List<IFilter<IAccessPoint>> _filters = new List<IFilter<IAccessPoint>>();
        private readonly FiltersView _view;
        private readonly CustomMenu _menu;

        public FilterController()
        {
            _view = new FiltersView();
            _menu = _view.CreateMainMenu();
            HookupEvents();
        }

        public event EventHandler FilterUpdateEvent;

        public IWidget MyWidget
        {
            get { return _view; }
        }

        public IWidget MyMenu
        {
            get { return _menu; }
        }

        public void GetReady()
        {
            FiltersChanged();
        }

        public List<IAccessPoint> Consume(ReadOnlyCollection<IAccessPoint> all, List<IAccessPoint> current)
        {
            List<IFilter<IAccessPoint>> enabled;
            lock (_lock)
                enabled = _filters.Where(f => f.IsEnabled).ToList();

            if (enabled.Count == 0)
                return current;

            return current.Where(ap => enabled.All(f => f.Evaluate(ap))).ToList();
        }

        /// <summary>
        /// Adds a filter written as "Property operator value", e.g. "Channel >= 1".
        /// </summary>
        /// <exception cref="ArgumentException">The expression cannot be read.</exception>
        public void AddFilter(string expression)
        {
            IFilter<IAccessPoint> filter = Filter<IAccessPoint>.Parse(expression);
            lock (_lock)
                _filters.Add(filter);
            FiltersChanged();
        }

        /// <summary>
        /// Writes the filters to a filter file: one filter a line, its enabled flag, property,
        /// operator and value separated by tabs.
        /// </summary>
        public void SaveFilters(string path)
        {
            var lines = new List<string> { "# inSSIDer filters: enabled, property, operator, value" };
            lock (_lock)
                lines.AddRange(_filters.Select(f => string.Join("\t", f.IsEnabled.ToString(CultureInfo.InvariantCulture),
                    f.LeftExpression, f.Operator, f.RightExpression)));
            File.WriteAllLines(path, lines.ToArray());
        }

        /// <summary>
        /// Reads a filter file and then replaces the filters with its filters, or appends them. A
        /// file with a bad line changes nothing.
        /// </summary>
        /// <exception cref="FormatException">A line cannot be read; the message names it.</exception>
        public void LoadFilters(string path, bool append)
        {
            var loaded = new List<IFilter<IAccessPoint>>();
            string[] lines = File.ReadAllLines(path);
            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i].Trim().Length == 0 || lines[i].StartsWith("#"))
                    continue;

                string[] cells = lines[i].Split('\t');
                try
                {
                    if (cells.Length != 4)
                        throw new FormatException("a filter line has 4 tab-separated cells");
                    loaded.Add(new Filter<IAccessPoint>(cells[1], cells[2], cells[3]) { IsEnabled = bool.Parse(cells[0]) });
                }
                catch (Exception e) when (e is FormatException || e is ArgumentException)
                {
                    throw new FormatException(string.Format("{0} line {1}: {2}", path, i + 1, e.Message), e);
                }
            }

            lock (_lock)
            {
                if (!append)
                    _filters.Clear();
                _filters.AddRange(loaded);
            }
            FiltersChanged();
        }

        public void Dispose()
        {
            UnHookEvents();
        }

        private void FiltersChanged()
        {
            lock (_lock)
                _view.MyFilters = _filters.ToList();

            var handler = FilterUpdateEvent;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Runs a user's action on the filters; one that fails (a bad expression, operator or
        /// file) is logged and leaves the filters as they were.
        /// </summary>
        private static void TryUserAction(string what, Action action)
        {
            try
            {
                action();
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IOException || e is UnauthorizedAccessException)
            {
                Log.Warn(what + " failed", e);
            }
        }

        private void HookupEvents()
        {
            _view.NewFilterEvent += ViewNewFilterEvent;
            _view.NewStringFilterEvent += ViewNewStringFilterEvent;
            _view.FilterDeleteEvent += ViewFilterDeleteEvent;
            _view.FilterClearEvent += ViewFilterClearEvent;
            _view.IndividualFilterVisibilityToggledEvent += ViewIndividualFilterVisibilityToggledEvent;
            _view.FilterCheckBoxToggledEvent += ViewFilterCheckBoxToggledEvent;
            _view.OperationEditedEvent += ViewOperationEditedEvent;
            _view.ValueEditedEvent += ViewValueEditedEvent;
            _view.FiltersExportEvent += ViewFiltersExportEvent;
            _view.FiltersImportEvent += ViewFiltersImportEvent;
            _view.FiltersAppendEvent += ViewFiltersAppendEvent;
        }

        private void UnHookEvents()
        {
            _view.NewFilterEvent -= ViewNewFilterEvent;
            _view.NewStringFilterEvent -= ViewNewStringFilterEvent;
            _view.FilterDeleteEvent -= ViewFilterDeleteEvent;
            _view.FilterClearEvent -= ViewFilterClearEvent;
            _view.IndividualFilterVisibilityToggledEvent -= ViewIndividualFilterVisibilityToggledEvent;
            _view.FilterCheckBoxToggledEvent -= ViewFilterCheckBoxToggledEvent;
            _view.OperationEditedEvent -= ViewOperationEditedEvent;
            _view.ValueEditedEvent -= ViewValueEditedEvent;
            _view.FiltersExportEvent -= ViewFiltersExportEvent;
            _view.FiltersImportEvent -= ViewFiltersImportEvent;
            _view.FiltersAppendEvent -= ViewFiltersAppendEvent;
        }

        private void ViewNewFilterEvent(object sender, SingleMessageEventArgs<string> e)
        {
            TryUserAction("Adding a filter", () => AddFilter(e.Message));
        }

        private void ViewNewStringFilterEvent(object sender, DoubleMessagesEventArgs<string, string> e)
        {
            TryUserAction("Adding a filter", () => AddFilter(e.FirstMessage + " " + e.SecondMessage));
        }

        private void ViewFilterDeleteEvent(object sender, SingleMessageEventArgs<IFilter<IAccessPoint>> e)
        {
            lock (_lock)
                _filters.Remove(e.Message);
            FiltersChanged();
        }

        private void ViewFilterClearEvent(object sender, EventArgs e)
        {
            lock (_lock)
                _filters.Clear();
            FiltersChanged();
        }

        private void ViewIndividualFilterVisibilityToggledEvent(object sender, SingleMessageEventArgs<IFilter<IAccessPoint>> e)
        {
            if (e.Message == null)
                return;
            e.Message.IsEnabled = !e.Message.IsEnabled;
            FiltersChanged();
        }

        private void ViewFilterCheckBoxToggledEvent(object sender, SingleMessageEventArgs<bool> e)
        {
            lock (_lock)
                _filters.ForEach(f => f.IsEnabled = e.Message);
            FiltersChanged();
        }

        private void ViewOperationEditedEvent(object sender, DoubleMessagesEventArgs<IFilter<IAccessPoint>, string> e)
        {
            TryUserAction("Changing an operator", () => e.FirstMessage.Operator = e.SecondMessage.Trim());
            FiltersChanged();
        }

        private void ViewValueEditedEvent(object sender, DoubleMessagesEventArgs<IFilter<IAccessPoint>, string> e)
        {
            e.FirstMessage.RightExpression = e.SecondMessage.Trim();
            FiltersChanged();
        }

        private void ViewFiltersExportEvent(object sender, SingleMessageEventArgs<string> e)
        {
            TryUserAction("Saving filters", () => SaveFilters(e.Message));
        }

        private void ViewFiltersImportEvent(object sender, SingleMessageEventArgs<string> e)
        {
            TryUserAction("Importing filters", () => LoadFilters(e.Message, false));
        }

        private void ViewFiltersAppendEvent(object sender, SingleMessageEventArgs<string> e)
        {
            TryUserAction("Appending filters", () => LoadFilters(e.Message, true));
        }
    }
}
