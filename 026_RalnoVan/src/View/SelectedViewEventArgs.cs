/*
 * Event data that carries a single view; the reference is fixed at construction and read back
 * through View.
 */
using System;

using RalnoVan;

// ReSharper disable CheckNamespace
namespace RalnoVan.View
// ReSharper restore CheckNamespace
{
    public sealed class SelectedViewEventArgs : EventArgs
    {
        private readonly ChanalyzerBaseView view;

        public SelectedViewEventArgs(ChanalyzerBaseView view)
        {
            this.view = view;
        }

        public ChanalyzerBaseView View
        {
            get { return this.view; }
        }
    }
}
