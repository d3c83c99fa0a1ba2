using System.Collections.Generic;
using Ninject;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Model.Interface;

namespace RalnoVan.Model
{
    /// <summary>
    /// Hands out the data model of a <see cref="DataModelType"/>: the kernel's IDataModel bound
    /// under the type's name (<see cref="DataModelTypeExtensions.GetDescription"/>), created once per
    /// type. Each hand-out becomes the current type, sets the windows DataWindowProvider holds, and is
    /// published as a <see cref="DataModelProviderEvent"/> (and kept sticky for late subscribers).
    /// </summary>
    public class DataModelProvider
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IKernel _kernel;
        private readonly Dictionary<DataModelType, IDataModel> _models = new Dictionary<DataModelType, IDataModel>();

        public DataModelProvider(IEventAggregator eventAggregator, IKernel kernel)
        {
            _eventAggregator = eventAggregator;
            _kernel = kernel;
        }

        /// <summary>The type of the model last handed out; Unknown before the first.</summary>
        public DataModelType DataModelType { get; private set; }

        public IDataModel GetDataModel(DataModelType dataModelType)
        {
            IDataModel model;
            lock (_models)
            {
                if (!_models.TryGetValue(dataModelType, out model))
                {
                    model = _kernel.Get<IDataModel>(dataModelType.GetDescription());
                    _models[dataModelType] = model;
                }
            }

            DataModelType = dataModelType;
            // Playback and the exports move the window of the model handed out (bound by the same
            // name), with the Wi-Fi window beside it; set before subscribers hear of the switch.
            DataWindowProvider.SetDataWindow(_kernel.Get<IDataWindow>(dataModelType.GetDescription()), dataModelType);
            DataWindowProvider.ItsWifiDataWindow = _kernel.Get<IDataWindow>(DataModelType.Wifi.GetDescription());
            var args = new DataModelProviderEventArgs(model, dataModelType);
            (_eventAggregator as IStickyEventAggregator)?.PublishSticky(args);
            _eventAggregator.GetEvent<DataModelProviderEvent>().Publish(args);
            return model;
        }
    }
}
