using RalnoVan.NetworksPresenter.Mac.Services;

namespace RalnoVan.NetworksPresenter.Mac.Views.Illustrators
{
	/// <summary>
	/// The contract that a class must implement to draw strings or symbols on a CGContext.
	/// </summary>
	public interface IDrawer
	{
		/// <summary>
		/// Draws the implementer's string or symbol on the passed CGContext, as determined by how drawingSizeInitializer sets up the DrawingSize.
		/// </summary>
		/// <param name="context">A CGContext that will have some stuff drawn on it.</param> 
		/// <param name="drawingSizeInitializer">Is responsible for moving the point to the spot where the drawable item should be drawn, and setting the drawable item's size. </param>
		void Draw(ICGContext context,DrawingSizeInitializer drawingSizeInitializer);
	}
}
