using System;

namespace RalnoVan.Infrastructure.Mac.Prismac
{
	/// <summary>
	/// Ties a control to a data context; disposing it unties them.
	/// </summary>
	public abstract class BinderBase : IDisposable
	{
		protected readonly object _dataContext;

		protected BinderBase()
		{
		}

		protected BinderBase(object dataContext)
		{
			_dataContext = dataContext;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
		}
	}
}
