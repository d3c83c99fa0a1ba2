/// @namespace RalnoVan.Model.Utils
/// @brief This namespace holds all of the utility components for the Chanalyze Model.
namespace RalnoVan.Model.Utils
{
    /// @brief Generic delegate of 0 arguments. 
    /// @details This generic delegate denotes an event handler without any arguments. The event handler's 
    // return type will always be void.
    public delegate void GenericEventHandler();

    /// @brief Generic delegate of 1 argument. 
    /// @details This generic delegate denotes an event handler with 1 argument. The event handler's 
    // return type will always be void.
    public delegate void GenericEventHandler<T>(T t);

    /// @brief Generic delegate of 2 arguments. 
    /// @details This generic delegate denotes an event handler with 2 arguments. The event handler's 
    // return type will always be void.
    public delegate void GenericEventHandler<T, TU>(T t, TU u);

    /// @brief Generic delegate of 3 arguments. 
    /// @details This generic delegate denotes an event handler with 3 arguments. The event handler's 
    // return type will always be void.
    public delegate void GenericEventHandler<T, TU, TV>(T t, TU u, TV v);

    /// @brief Generic delegate of 4 arguments. 
    /// @details This generic delegate denotes an event handler with 4 arguments. The event handler's 
    // return type will always be void.
    public delegate void GenericEventHandler<T, TU, TV, TW>(T t, TU u, TV v, TW w);

    /// @brief Generic delegate of 5 arguments. 
    /// @details This generic delegate denotes an event handler with 5 arguments. The event handler's 
    // return type will always be void.
    public delegate void GenericEventHandler<T, TU, TV, TW, TX>(T t, TU u, TV v, TW w, TX x);

    /// @brief Generic delegate of 6 arguments. 
    /// @details This generic delegate denotes an event handler with 6 arguments. The event handler's 
    // return type will always be void.
    public delegate void GenericEventHandler<T, TU, TV, TW, TX, TY>(T t, TU u, TV v, TW w, TX x, TY y);

    /// @brief Generic delegate of 7 arguments. 
    /// @details This generic delegate denotes an event handler with 7 arguments. The event handler's 
    // return type will always be void.
    public delegate void GenericEventHandler<T, TU, TV, TW, TX, TY, TZ>(T t, TU u, TV v, TW w, TX x, TY y, TZ z);
}
