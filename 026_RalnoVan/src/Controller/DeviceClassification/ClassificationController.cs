/*
 * A disposable class whose Dispose method does nothing and which holds no state.
 */
using System;

using RalnoVan.Model.Classification.Domain;
using RalnoVan.WiSpy;
using RalnoVan.Diagnostics;

namespace RalnoVan.Controller.DeviceClassification
{
        public class ClassificationController : IDisposable
        {
                public void Dispose()
                {
                }
        }
}
