using System.ComponentModel;
using RalnoVan.Enum;
using RalnoVan.Event;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Controller
{
    /// <summary>
    /// Holds the range tool the density graph is using (zoom, device finder, interferer) and the
    /// range picked with it; <see cref="ApplyTool"/> carries the picked range out. DensityToolText
    /// is bound to the tool view's label.
    /// </summary>
    public class DensityToolController : INotifyPropertyChanged
    {
        private readonly IEventAggregator _eventAggregator;
        private RangeSelectorModeEnum _tool;

        public DensityToolController(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _eventAggregator.GetEvent<RangeSelectorEvent>().Subscribe(OnRangeSelector, true);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The tool in use; None when no range is being picked.</summary>
        public RangeSelectorModeEnum ItsTool
        {
            get { return _tool; }
            private set
            {
                _tool = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DensityToolText)));
            }
        }

        /// <summary>The tool's mode; the tool view formats it into its text.</summary>
        public RangeSelectorModeEnum DensityToolText
        {
            get { return _tool; }
        }

        /// <summary>True when the device in use can be set to the picked frequency range.</summary>
        public bool ItsFrequencyRangeSupportedFlag { get; set; }

        public float ItsStartMhz { get; set; }

        public float ItsStopMhz { get; set; }

        /// <summary>
        /// Carries out the tool on the picked range: a zoom asks for the new span, the device finder
        /// is pointed at the range, and the interferer tool asks for an identifier over it.
        /// </summary>
        public void ApplyTool()
        {
            if (ItsStopMhz <= ItsStartMhz)
            {
                return;
            }

            var range = new FrequencyRangeEventArgs(ItsStartMhz, ItsStopMhz);
            if (ItsTool == RangeSelectorModeEnum.Zoom)
            {
                _eventAggregator.GetEvent<ZoomToNewConfigEvent>().Publish(range);
            }
            else if (ItsTool == RangeSelectorModeEnum.DeviceFinder)
            {
                _eventAggregator.GetEvent<DeviceFinderEvent>().Publish(range);
            }
            else if (ItsTool == RangeSelectorModeEnum.Interferer)
            {
                _eventAggregator.GetEvent<CreateInterfererIdentifierEvent>().Publish(range);
            }
        }

        private void OnRangeSelector(RangeSelectorModeEnum mode)
        {
            // None ends a selection and Cancel abandons it; either way no tool is in use.
            ItsTool = mode == RangeSelectorModeEnum.Cancel ? RangeSelectorModeEnum.None : mode;
        }
    }
}
