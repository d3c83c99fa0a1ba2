extern alias Mac;
using System;
using System.Windows.Input;
using AppKit;
using Mac::RalnoVan.Infrastructure.Mac.Prismac;
using Mac::RalnoVan.Inssider.Services;
using Mac::RalnoVan.NetworksPresenter.Mac.Services;
using Xunit;

namespace RalnoVan.Tests.Mac
{
	/// <summary>
	/// The shared Mac parts (build/Mac/RalnoVan.Mac) on the AppKit stand-in.
	/// </summary>
	public class MacPartsTests
	{
		[Fact]
		public void GroupTableRowsAlternateAndTheSelectedRowTakesTheSelectionColour()
		{
			var provider = RowColorProvider.GroupTableRowColorProviderInstance;

			var even = provider.GetColorForRowIndex(0, false);
			var odd = provider.GetColorForRowIndex(1, false);
			var selected = provider.GetColorForRowIndex(1, true);

			Assert.Equal(provider.GetColorForRowIndex(2, false).ItsBackgroundColor, even.ItsBackgroundColor);
			Assert.NotEqual(even.ItsBackgroundColor, odd.ItsBackgroundColor);
			Assert.Equal(37 / 255f, (float)even.ItsBackgroundColor.RedComponent, 3);
			Assert.Equal(InssiderColorFactory.SelectedGroupColor.B / 255f, (float)selected.ItsBackgroundColor.BlueComponent, 3);
			Assert.Same(provider.ItsHorizontalGridColor, selected.ItsHorizontalGridColor);
		}

		[Fact]
		public void AMenuItemBoundToACommandFollowsCanExecuteAndRunsTheCommandWhenPicked()
		{
			var model = new ClearModel();
			var item = new NSMenuItem("Clear Data");
			var binder = new MenuItemBinder(item, model);
			binder.BindCommand(model.GetPropertyName(() => model.ItsClearDataCommand));

			Assert.False(item.Enabled);
			item.PerformActivate();
			Assert.Equal(0, model.Cleared);

			model.CanClear = true;
			Assert.True(item.Enabled);
			item.PerformActivate();
			Assert.Equal(1, model.Cleared);

			binder.Dispose();
			item.PerformActivate();
			Assert.Equal(1, model.Cleared);
		}

		private sealed class ClearModel
		{
			private bool _canClear;

			public ClearModel()
			{
				ItsClearDataCommand = new Command(this);
			}

			public int Cleared { get; private set; }

			public ICommand ItsClearDataCommand { get; private set; }

			public bool CanClear
			{
				get { return _canClear; }
				set
				{
					_canClear = value;
					((Command)ItsClearDataCommand).Raise();
				}
			}

			private sealed class Command : ICommand
			{
				private readonly ClearModel _model;

				public Command(ClearModel model)
				{
					_model = model;
				}

				public event EventHandler CanExecuteChanged;

				public bool CanExecute(object parameter)
				{
					return _model._canClear;
				}

				public void Execute(object parameter)
				{
					_model.Cleared++;
				}

				public void Raise()
				{
					CanExecuteChanged?.Invoke(this, EventArgs.Empty);
				}
			}
		}
	}
}
