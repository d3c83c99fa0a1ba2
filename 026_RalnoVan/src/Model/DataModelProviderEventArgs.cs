using RalnoVan.Model.Interface;

namespace RalnoVan.Model
{
    /// <summary>
    /// Published by <see cref="DataModelProvider"/> when it hands out the data model of a type.
    /// </summary>
    public class DataModelProviderEventArgs
    {
        public DataModelProviderEventArgs(IDataModel dataModel, DataModelType type)
        {
            ItsDataModel = dataModel;
            ItsType = type;
        }

        public IDataModel ItsDataModel { get; private set; }

        public DataModelType ItsType { get; private set; }
    }
}
