using System.Collections.Generic;
using System.Linq;
using Ninject;
using RalnoVan.Model;
using RalnoVan.SweepDeviceBase.Interfaces;

namespace RalnoVan.Controller
{
    /// <summary>
    /// Holds the sweep device's components (the ISweepDeviceComponent bindings) and turns them on
    /// and off together: while they are on they record the device's sweeps into the sweep model.
    /// </summary>
    public class SweepDeviceComponentsStore
    {
        private readonly IKernel kernel;
        private readonly List<ISweepDeviceComponent> components = new List<ISweepDeviceComponent>();

        public SweepDeviceComponentsStore(IKernel kernel)
        {
            this.kernel = kernel;
        }

        /// <summary>
        /// The data model type the main form runs on.
        /// </summary>
        public static DataModelType CurrentDataModelType { get; set; }

        public bool IsEmpty => components.Count == 0;

        public bool HasComponents => !IsEmpty;

        public bool IsRecording { get; private set; }

        /// <summary>
        /// Loads every bound component and turns each on.
        /// </summary>
        public void LoadDefaults()
        {
            components.AddRange(kernel.GetAll<ISweepDeviceComponent>().ToList());
            components.ForEach(c => c.TurnOn());
            IsRecording = true;
        }

        public void StopRecording()
        {
            components.ForEach(c => c.TurnOff());
            IsRecording = false;
        }

        public void Clear()
        {
            if (IsRecording)
            {
                StopRecording();
            }
            components.Clear();
        }
    }
}
