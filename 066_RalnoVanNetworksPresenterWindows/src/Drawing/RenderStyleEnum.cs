namespace RalnoVan.NetworksPresenter.Windows.Drawing
{
	/// <summary>
	/// How a network's line is drawn on a band graph: the current network's shape filled, the others' outlined.
	/// Normal and ForceRemote are drawn alike; the graph's second pass names the other groups' wide 802.11ac lines
	/// ForceRemote.
	/// </summary>
	public enum RenderStyleEnum
	{
		Normal,
		CurrentNetwork,
		ForceRemote
	}
}
