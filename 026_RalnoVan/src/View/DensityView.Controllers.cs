using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using RalnoVan.Diagnostics;

namespace RalnoVan.View
{
    /// <summary>
    /// The older names 026's DensityController reads the built views and their data by: the device
    /// finder overlay it clears and restores (the controller keeps it; the view keeps its own device
    /// finder range), the classify request it passes on, the classify item it enables (the view's
    /// interferer identifier item), a click, a report image in a colour scheme with watermark texts
    /// of the settings, a range event's indices and a channel's utilization (its duty cycle).
    /// </summary>
    public static class DensityViewControllerNames
    {
        private sealed class DeviceFinderOverlay
        {
            public bool Displayed;
            public int StartFreqIndex;
            public int StopFreqIndex;
            public readonly RegisteredEventHandler<StartStopIndicesEventArgs> CreateClassifierEvent = new RegisteredEventHandler<StartStopIndicesEventArgs>();
        }

        private static readonly ConditionalWeakTable<DensityView, DeviceFinderOverlay> Overlays = new ConditionalWeakTable<DensityView, DeviceFinderOverlay>();

        extension(DensityView view)
        {
            public bool ItsDisplayDeviceFinderOverlayFlag
            {
                get { return Overlays.GetOrCreateValue(view).Displayed; }
                set { Overlays.GetOrCreateValue(view).Displayed = value; }
            }

            public int ItsDeviceFinderStartFreqIndex
            {
                get { return Overlays.GetOrCreateValue(view).StartFreqIndex; }
                set { Overlays.GetOrCreateValue(view).StartFreqIndex = value; }
            }

            public int ItsDeviceFinderStopFreqIndex
            {
                get { return Overlays.GetOrCreateValue(view).StopFreqIndex; }
                set { Overlays.GetOrCreateValue(view).StopFreqIndex = value; }
            }

            public RegisteredEventHandler<StartStopIndicesEventArgs> CreateClassifierEvent
            {
                get { return Overlays.GetOrCreateValue(view).CreateClassifierEvent; }
            }

            public void SetClassifierToolStripEnableFlag(bool enable)
            {
                view.SetInterfererIdentifierToolStripEnableFlag(enable);
            }

            public void HandleMouseUp(MouseEventArgs e)
            {
                view.HandleMouseUp(e.Location);
            }
        }

        extension(GraphView view)
        {
            /// <summary>
            /// The built view draws its report image in its print colour scheme.
            /// </summary>
            public Image DrawCustomGraph(ColorScheme scheme, int width, int height, IEnumerable<RalnoVan.Settings.WatermarkTextDefinition> marks)
            {
                return view.DrawCustomGraph(width, height, marks == null ? null
                    : marks.Select(mark => new RalnoVan.Controller.WatermarkTextDefinition(mark.ItsMark, mark.ItsFontSize)).ToList());
            }
        }

        extension(StartStopIndicesEventArgs e)
        {
            public int ItsStartFreqIndex => e.MyStartFreqIndex;

            public int ItsStopFreqIndex => e.MyStopFreqIndex;
        }

        extension(Channel channel)
        {
            public float Utilization
            {
                get { return channel.DutyCycle; }
                set { channel.DutyCycle = value; }
            }
        }
    }
}
