using RalnoVan.Infrastructure.Models;

namespace RalnoVan.Infrastructure.Events
{
    /// <summary>
    /// An application setting of type T was written; subscribers filter on its key.
    /// </summary>
    public class AppSettingUpdatedEvent<T> : BaseEvent<AppSetting<T>> { }
}
