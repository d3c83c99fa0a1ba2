using System;
using System.Collections.Generic;
using RalnoVan.inSSIDer.Common.Network;

namespace FilterFramework
{
    /// <summary>
    /// One condition on a property of T: LeftExpression Operator RightExpression, e.g.
    /// MyChannel &gt;= 6. Only enabled filters take part in filtering.
    /// </summary>
    public interface IFilter<T>
    {
        bool IsEnabled { get; set; }

        /// <summary>
        /// The name of the property of T the filter reads.
        /// </summary>
        string LeftExpression { get; }

        /// <summary>
        /// One of =, !=, &lt;, &lt;=, &gt;, &gt;=.
        /// </summary>
        string Operator { get; set; }

        string RightExpression { get; set; }

        /// <summary>
        /// True when the item meets the condition.
        /// </summary>
        bool Evaluate(T item);
    }

    /// <summary>
    /// A view that lists filters and reports what the user does with them.
    /// </summary>
    public interface IFilterView<T>
    {
        IEnumerable<IFilter<T>> MyFilters { set; }

        event EventHandler<SingleMessageEventArgs<bool>> FilterCheckBoxToggledEvent;
        event EventHandler FilterClearEvent;
        event EventHandler<SingleMessageEventArgs<IFilter<T>>> FilterDeleteEvent;
        event EventHandler<SingleMessageEventArgs<string>> FiltersAppendEvent;
        event EventHandler<SingleMessageEventArgs<string>> FiltersExportEvent;
        event EventHandler<SingleMessageEventArgs<string>> FiltersImportEvent;
        event EventHandler<SingleMessageEventArgs<IFilter<T>>> IndividualFilterVisibilityToggledEvent;
        event EventHandler<SingleMessageEventArgs<string>> NewFilterEvent;
        event EventHandler<DoubleMessagesEventArgs<string, string>> NewStringFilterEvent;
        event EventHandler<DoubleMessagesEventArgs<IFilter<T>, string>> OperationEditedEvent;
        event EventHandler<DoubleMessagesEventArgs<IFilter<T>, string>> ValueEditedEvent;
    }
}
