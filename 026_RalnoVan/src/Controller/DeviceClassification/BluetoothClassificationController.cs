/*
 * A disposable class with an empty Dispose; it holds only a static read-only integer fixed at -1.
 */
using System;
using RalnoVan.Diagnostics;
using RalnoVan.Model;
using RalnoVan.WiSpy;
using RalnoVan.Model.Classification.Domain;

namespace RalnoVan.Controller.DeviceClassification
{
		public class BluetoothClassificationController : IDisposable
		{
				
				private static readonly int _floorMergeSize = -1;

				public void Dispose()
				{
				}
		}
}
